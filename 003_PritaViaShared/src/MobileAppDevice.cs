/*
 * Reports the device's current page to the server, keyed by the cached device id, with the int
 * cast to RenneRen.MADPageX.
 */
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Base;
using System.Threading.Tasks;
using PritaVia.Shared.eClipboard.Patient;

namespace PritaVia.Shared {
	class MobileAppDevice : IMobileAppDevice {
		public Task SetDevicePageForDevice(int pageName) {
			string deviceID = PreferenceXamCache.Inst.DeviceID;
			return RenneRen.MobileAppDeviceXsDto.SetPageFromDevice_21_4_1(deviceID, (RenneRen.MADPageX)pageName);
		}
	}
}
