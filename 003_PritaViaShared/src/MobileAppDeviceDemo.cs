/*
 * Demo page reporting that completes at once without a server call.
 */
using System.Threading.Tasks;
using PritaVia.Base;

namespace PritaVia.Shared {
	class MobileAppDeviceDemo : DemoAbs, IMobileAppDevice {
		public Task SetDevicePageForDevice(int pageName) {
			return Task.FromResult("");
		}
	}
}
