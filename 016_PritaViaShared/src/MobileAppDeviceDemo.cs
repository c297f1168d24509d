/*
 * Demo version that reports nothing and completes at once.
 */
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared {
	class MobileAppDeviceDemo : DemoAbs, IMobileAppDevice, IInjectionWeb {
		public Task SetDevicePageForDevice(int pageName) {
			return Task.FromResult("");
		}
	}
}
