/*
 * Live device checks. It asks the server whether this device may be used, manages push
 * registration, and shows a login popup whose view model supplies the answer.
 */
using PritaVia.Base;
using PritaVia.Shared.Checkin;
using RenneRen;
using System;
using System.Threading.Tasks;

namespace PritaVia.Shared {
    public class DeviceValidation : IDeviceValidation {
        public async Task<ValidationResultX> IsDeviceValid(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum) {
            return await MobileAppDeviceXsDto.IsDeviceAllowed_19_2_1(deviceName, uniqueIdCur, uniqueIdOld, clinicNum);
        }

        public async Task RegisterDeviceForPush() {
            await Injection.Resolve<IPushNotifications>().RegisterDeviceForPush();
            // After registering, every later push id change re-registers the device. The handler
            // does not await that call, so its failures do not reach any caller.
            PushManager.OnPushIdChange = () => {
                Injection.Resolve<IPushNotifications>().RegisterDeviceForPush();
            };
        }

        public async Task UnregisterDeviceForPush() {
            await Injection.Resolve<IPushNotifications>().UnregisterDeviceForPush();
            // Unregistering also clears queued pushes and removes the handler, so no
            // re-registration follows.
            PushManager.ClearQueue();
            PushManager.OnPushIdChange = null;
        }

        public async Task<bool> ValidateOdLogin() {
            ValidateUserVM viewModel = new ValidateUserVM();
            ValidateUserPage odLoginPage = new ValidateUserPage(viewModel);
            await NavigationManager.Inst.PushPopupAsync(odLoginPage);
            return viewModel.Result == MessageBoxResult.Positive;
        }
    }
}
