/*
 * Device-injected contract reporting a unique identifier, a Version, a build number and device
 * name.
 */
using System;

namespace PritaVia.Base
{
    public interface IDeviceInfo : IInjectionDevice
    {
        string GetUniqueIdentifier();
        Version GetVersion();
        int GetBuildNumber();
        string GetDeviceName();
    }
}
