/*
 * Device-injected contract that asynchronously registers or unregisters this device for push
 * notifications.
 */
using System.Threading.Tasks;

namespace PritaVia.Base
{
    public interface IPushNotifications : IInjectionDevice
    {
        Task RegisterDeviceForPush();
        Task UnregisterDeviceForPush();
    }
}
