/*
 * Reports the page this device is showing to the server.
 */
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Common;

namespace PritaVia.Shared {
	class MobileAppDevice : IMobileAppDevice, IInjectionWeb {
		public Task SetDevicePageForDevice(int pageName) {
			// The int is cast straight to MADPageX and sent with the cached device id.
			return MobileAppDeviceXsDto.SetPageFromDevice_21_4_1(PreferenceXamCache.Inst.DeviceID,(MADPageX)pageName);
		}
	}
}
