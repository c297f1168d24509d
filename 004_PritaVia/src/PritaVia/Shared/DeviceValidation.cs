/*
 * Live device checks: asks the server whether this device may be used, manages push registration
 * through the resolved IPushNotifications service, and prompts for a login with a popup.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.Checkin;

namespace PritaVia.Shared
{
	public class DeviceValidation : IDeviceValidation
	{
		//------------------------------------------------------------------------------
		public async Task<ValidationResultX> IsDeviceValid(string deviceName, string uniqueIdCur,
			string uniqueIdOld, long clinicNum)
		{
			return await MobileAppDeviceXsDto.IsDeviceAllowed_19_2_1(deviceName, uniqueIdCur, uniqueIdOld, clinicNum);
		}

		//------------------------------------------------------------------------------
		public async Task RegisterDeviceForPush()
		{
			await Injection.Resolve<IPushNotifications>().RegisterDeviceForPush();
			// After the first registration, any later push id change registers again; the callback
			// starts that task without awaiting it.
			PushManager.OnPushIdChange = () =>
			{
				Injection.Resolve<IPushNotifications>().RegisterDeviceForPush();
			};
		}

		//------------------------------------------------------------------------------
		public async Task UnregisterDeviceForPush()
		{
			await Injection.Resolve<IPushNotifications>().UnregisterDeviceForPush();
			// Drops pending queued pushes and detaches the callback set by RegisterDeviceForPush,
			// so a later id change no longer re-registers.
			PushManager.ClearQueue();
			PushManager.OnPushIdChange = null;
		}

		//------------------------------------------------------------------------------
		public async Task<bool> ValidateOdLogin()
		{
			ValidateUserVM vm = new ValidateUserVM();
			await NavigationManager.Inst.PushPopupAsync(new ValidateUserPage(vm), true);
			// True only when the view model's Result is Ok once the awaited popup call returns.
			return (vm.Result == MessageBoxResult.Ok);
		}
	}
}
