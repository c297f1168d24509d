/*
 * Carries out device checks, push registration, staff login and device naming against the server
 * DTOs. Registering for push also installs a handler that registers again whenever the push id
 * changes. Unregistering removes the push registration, clears the push queue and removes that
 * handler.
 */
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Patient;
using Rg.Plugins.Popup.Pages;
using PritaVia.Shared.eClipboard.Common;

namespace PritaVia.Shared
{
	public class DeviceValidation : IDeviceValidation, IInjectionWeb {
        public async Task<ValidationResultX> IsDeviceValid(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum, bool isBYOD) {
			// Forwards straight to the server check and returns its ValidationResultX unchanged.
			return await MobileAppDeviceXsDto.IsDeviceAllowed_21_2_1(deviceName, uniqueIdCur, uniqueIdOld, clinicNum, isBYOD);
		}

		public async Task RegisterDeviceForPush() {
			await Injection.Resolve<IPushNotifications>().RegisterDeviceForPush();
			//Push device id changes throughout the module: Register again if it changes.
			PushManager.OnPushIdChange=() => {
				Injection.Resolve<IPushNotifications>().RegisterDeviceForPush();
			};
		}

		public async Task UnregisterDeviceForPush() {
			await Injection.Resolve<IPushNotifications>().UnregisterDeviceForPush();
			// The queue is cleared and the handler removed only after the unregister call has
			// finished.
			PushManager.ClearQueue();
			PushManager.OnPushIdChange=null;
		}

		public async Task<bool> ValidateOdLogin() {
			ValidateUserVM viewModel = new ValidateUserVM();
			ValidateUserPage vPage = new ValidateUserPage(viewModel);
			await NavigationManager.Inst.PushPopupAsync(vPage);
			// Reads the popup's result from its view model once the awaited push returns. Any
			// result other than OK counts as a failed login.
			return viewModel.Result==MessageBoxResult.OK;
		}

		public async Task<bool> SetDeviceNameForDevice(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum) {
			// When the name is unchanged, the method reports success without calling the server.
			if(deviceName==PersistentProperties.DeviceName) {
				return true;
			}
            bool retVal = await MobileAppDeviceXsDto.UpdateDeviceName_22_2_52(deviceName, uniqueIdCur, uniqueIdOld, clinicNum);
			//We can assume the above passed without error currently.
            if (retVal)
            {
				// The name is stored locally only when the server reports success, so a failed
				// update leaves the old local name in place.
				PersistentProperties.DeviceName=deviceName;
			}
            return retVal;
		}
	}
}
