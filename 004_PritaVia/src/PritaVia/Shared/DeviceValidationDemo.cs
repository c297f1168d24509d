/*
 * Demo device validation that reports every permission as granted and skips the login prompt. Push
 * registration is handed to the live DeviceValidation only when CodeBase.ODBuild.IsDebug() is
 * true; otherwise both push methods return without doing anything.
 */
using RenneRen;
using System;
using System.Threading.Tasks;
using PritaVia.Base;

namespace PritaVia.Shared
{
	public class DeviceValidationDemo : DemoAbs, IDeviceValidation
	{
		//------------------------------------------------------------------------------
		public async Task<ValidationResultX> IsDeviceValid(string deviceName, string uniqueIdCur,
			string uniqueIdOld, long clinicNum)
		{
			await DemoAbs.Delay();
			// The arguments are ignored, every flag is set to true, and the completion message is
			// fixed.
			return new ValidationResultX() {
				IsDeviceValid = true,
				AllowPatientPicture = true,
				AllowSelfCheckin = true,
				DoGetFormsOnCheckin = true,
				MessageComplete = "Thank you for checking in with Doctor Demo.",
			};
		}

		//------------------------------------------------------------------------------
		public async Task RegisterDeviceForPush()
		{
			if (CodeBase.ODBuild.IsDebug()) { //This is only for testing and clearing queue code.
				await new DeviceValidation().RegisterDeviceForPush();
			}
		}

		//------------------------------------------------------------------------------
		public async Task UnregisterDeviceForPush()
		{
			if (CodeBase.ODBuild.IsDebug()) { //This is only for testing and clearing queue code.
				await new DeviceValidation().UnregisterDeviceForPush();
			}
		}

		//------------------------------------------------------------------------------
		public async Task<bool> ValidateOdLogin()
		{
			// No popup is shown, so the login check always passes.
			return true;
		}
	}
}
