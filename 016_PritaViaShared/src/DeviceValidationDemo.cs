/*
 * Demo version of device validation. After a delay from DemoAbs it always reports a valid device
 * with fixed check-in settings. Login always succeeds and device naming is stored only locally.
 * Debug builds still do real push registration through DeviceValidation.
 */
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
	public class DeviceValidationDemo : DemoAbs, IDeviceValidation {
		public async Task<ValidationResultX> IsDeviceValid(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum, bool isBYOD) {
			await Delay();
			// Every capability flag is on except multi-page check-in, so demo check-in uses a
			// single page.
			return new ValidationResultX() {
				IsDeviceValid = true,
				AllowPatientPicture = true,
				AllowSelfCheckin = true,
				DoGetFormsOnCheckin = true,
				HasMultiPageCheckin = false,
				MessageComplete = "Thank you for checking in with Doctor Demo."
			};
		}

		public async Task RegisterDeviceForPush() {
			// Only debug builds touch real push services. Other builds complete without doing
			// anything.
			if(ODBuild.IsDebug()) {
				await new DeviceValidation().RegisterDeviceForPush();
			}
        }

        public async Task UnregisterDeviceForPush()
        {
			if(ODBuild.IsDebug()) {
				await new DeviceValidation().UnregisterDeviceForPush();
			}
		}

		public async Task<bool> ValidateOdLogin()
        {
			return true;
		}

		public async Task<bool> SetDeviceNameForDevice(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum) {
			// No server call is made; the name is stored locally and success is always reported.
			PersistentProperties.DeviceName = deviceName;
			return true;
		}
	}
}
