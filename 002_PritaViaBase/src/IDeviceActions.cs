/*
 * Device-injected contract with one call that closes the running application.
 */
namespace PritaVia.Base
{
    public interface IDeviceActions : IInjectionDevice
    {
        void CloseApplication();
    }
}
