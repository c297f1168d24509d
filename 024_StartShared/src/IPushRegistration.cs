using PritaVia.Base;
using System.Threading.Tasks;

namespace Start.Shared {
    /// <summary>
	/// Interface for registering devices for push notifications.
	/// </summary>
	public interface IPushRegistration : IInjectionWeb {
		/// <summary>
		/// Stops this device from receiving push notifications; returns a task to await before
		/// treating the device as unregistered.
		/// </summary>
		Task UnregisterDeviceForPush();
	}
}
