/*
 * Web-injected contract that asynchronously sets a device page, given as an int.
 */
using System.Threading.Tasks;

namespace PritaVia.Base
{
    public interface IMobileAppDevice : IInjectionWeb
    {
        Task SetDevicePageForDevice(int pageName);
    }
}
