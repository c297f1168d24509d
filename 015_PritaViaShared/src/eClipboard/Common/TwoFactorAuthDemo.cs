/*
 * Demo ITwoFactorAuth that ignores its arguments, awaits the inherited Delay, and then returns the
 * same fixed string on every call.
 */
using System;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Common
{

	public class TwoFactorAuthDemo:DemoAbs,ITwoFactorAuth,IInjectionWeb,IInjection {
		public async Task<String> TwoFactorAuthentication(long clinicNum,string email,string mobileNumber) {
			await Delay();
			return "12345";
		}
	}
}
