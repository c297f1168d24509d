/*
 * Live device checks: validation and renaming go to the server through
 * RenneRen.MobileAppDeviceXsDto, push calls go through the resolved IPushNotifications, and the
 * login check shows a popup and reads its result.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;

namespace PritaVia.Shared {
    public class DeviceValidation : IDeviceValidation {
		public async Task<RenneRen.ValidationResultX> IsDeviceValid(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum, bool isBYOD) {
			return await RenneRen.MobileAppDeviceXsDto.IsDeviceAllowed_21_2_1(deviceName, uniqueIdCur, uniqueIdOld, clinicNum, isBYOD);
		}

		public async Task RegisterDeviceForPush() {
			await Injection.Resolve<IPushNotifications>().RegisterDeviceForPush();

			// Later push id changes trigger registration again through this callback until
			// UnregisterDeviceForPush clears it.
			PushManager.OnPushIdChange = () => {
				Injection.Resolve<IPushNotifications>().RegisterDeviceForPush();
			};
		}

		public async Task UnregisterDeviceForPush() {
			await Injection.Resolve<IPushNotifications>().UnregisterDeviceForPush();

			PushManager.ClearQueue();
			PushManager.OnPushIdChange = null;
		}

		public async Task<bool> ValidateOdLogin() {
			ValidateUserVM viewModel = new ValidateUserVM();
			ValidateUserPage page = new ValidateUserPage(viewModel);
			await NavigationManager.Inst.PushPopupAsync(page, true);
			// True only when the awaited popup left Result as OK.
			return (viewModel.Result == MessageBoxResult.OK);
		}

		public async Task<bool> SetDeviceNameForDevice(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum) {
			// An unchanged name succeeds without a server call.
			if (deviceName == PersistentProperties.DeviceName)
				return true;

			bool isDeviceSet = await RenneRen.MobileAppDeviceXsDto.UpdateDeviceName_22_2_52(deviceName, uniqueIdCur, uniqueIdOld, clinicNum);
			
			// The stored name changes only after the server reports success.
			if (isDeviceSet) {
				PersistentProperties.DeviceName = deviceName;
			}

			return isDeviceSet;
		}
	}
}
