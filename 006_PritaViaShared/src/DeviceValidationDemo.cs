/*
 * Demo validation that approves every device after DemoAbs's Delay and skips the login popup. Push
 * registration goes through the real DeviceValidation only in debug builds.
 */
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using TinyIoC;

namespace PritaVia.Shared {
    public class DeviceValidationDemo : DemoAbs, IDeviceValidation {
        public async Task<ValidationResultX> IsDeviceValid(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum) {
            await Delay();
            // Every flag set here is true, so the demo allows patient pictures and self check-in,
            // and gets forms on check-in.
            return new ValidationResultX() {
                IsDeviceValid = true,
                AllowPatientPicture = true,
                AllowSelfCheckin = true,
                DoGetFormsOnCheckin = true,
                MessageComplete = "Thank you for checking in with Doctor Demo.",
            };
        }

        public async Task RegisterDeviceForPush() {
            if (CodeBase.ODBuild.IsDebug()) {
                await new DeviceValidation().RegisterDeviceForPush();
            }
        }

        public async Task UnregisterDeviceForPush() {
            if (CodeBase.ODBuild.IsDebug()) {
                await new DeviceValidation().UnregisterDeviceForPush();
            }
        }

        public async Task<bool> ValidateOdLogin() {
            return true;
        }
    }
}
