using System;
using System.Threading.Tasks;
using CodeBase;
using PritaVia.Base;

namespace Start.Shared {
	/// <summary>The Xamarin portion of the SetFCMId function in Demo Mode.  Also demo handles.</summary>
	public class PushRegistrationDemo : IPushRegistration {
		///<summary>Generically log out of push, so that static data saved within the class is not erase.  Use this method when the person is intentionally logging out.</summary>
		public async Task UnregisterDeviceForPush() {
			//No demo mode in place.
			if(ODBuild.IsDebug()) {
				// Only debug builds reach the real push service; otherwise demo sign-out does
				// nothing and leaves the queue untouched.
				await Injection.Resolve<IPushNotifications>().UnregisterDeviceForPush();
			}
		}
	}
}
