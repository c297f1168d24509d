/*
 * Demo device validation with no server calls: every device is valid with fixed check-in settings,
 * and every login and rename succeeds.
 */
using CodeBase;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
using System;
using System.Threading.Tasks;

namespace PritaVia.Shared {
	public class DeviceValidationDemo : DemoAbs, IDeviceValidation {
		public async Task<RenneRen.ValidationResultX> IsDeviceValid(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum, bool isBYOD) {
			await DemoAbs.Delay();
			return new RenneRen.ValidationResultX(){
				IsDeviceValid = true,
				AllowPatientPicture = true,
				AllowSelfCheckin = true,
				DoGetFormsOnCheckin = true,
				HasMultiPageCheckin = false,
				MessageComplete = "Thank you for checking in with Doctor Demo."
			};
		}

		public async Task RegisterDeviceForPush() { 
			// Only debug builds register for push, through the live DeviceValidation; other builds
			// do nothing.
			if (ODBuild.IsDebug()) await new DeviceValidation().RegisterDeviceForPush();
		}

		public async Task UnregisterDeviceForPush() { 
			if (ODBuild.IsDebug()) await new DeviceValidation().UnregisterDeviceForPush();
		}

		public async Task<bool> ValidateOdLogin() {
			return true;
		}

		public async Task<bool> SetDeviceNameForDevice(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum) {
			// The rename is stored locally only.
			PersistentProperties.DeviceName = deviceName;
			return true;
		}
	}
}
