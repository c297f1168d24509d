using System;
using System.Threading.Tasks;
using PritaVia.Base;

namespace Start.Shared {
	/// <summary>The Xamarin portion of the SetFCMId function.</summary>
	public class PushRegistration : IPushRegistration {

		///<summary>Generically log out of push, so that static data saved within the class is not erase.  Use this method when the person is intentionally logging out.</summary>
		public async Task UnregisterDeviceForPush() {
			// Unregisters with the platform push service first, then clears the queued
			// notifications, so nothing left in the queue is handled after sign-out.
			await Injection.Resolve<IPushNotifications>().UnregisterDeviceForPush();
			PushManager.ClearQueue();
		}
	}
}
