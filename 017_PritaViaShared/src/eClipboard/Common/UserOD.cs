using PritaVia.Base;
using Xamarin.Forms.Internals;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;
using System;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Common
{
	/// <summary>
	/// Manages all user and login logic. UserLoginControl calls these
	/// methods when trying to login via PIN or User Name/Password.
	/// </summary>
    public class UserOD : IUserOD, IInjectionWeb
	{
		public async Task<bool> CreatePin(string userName, string pass, string PIN) {
			// Only the SHA-512 hash of the PIN is sent and stored.
			PIN = EncryptionUtils.HashSHA512(PIN);
			UserOdX userLogin = await UserAlvoRoDto.SetUserOdXClinicalPIN_22_3_1(userName,pass,PIN);
			if(userLogin==null) {
				throw new Exception("Invalid user or password.");
			}
			SetLoggedIn(userLogin);
			return true;
		}

		public async Task<bool> Login(string userName, string password) {
			UserOdX userLogin = await UserAlvoRoDto.GetUserOdXValidateUserForCheckin_22_3_1(userName,password);
			if(userLogin==null) {
				throw new Exception("Invalid user or password.");
			}
			SetLoggedIn(userLogin);
			//The app device MobileAppDevice is used to track current signed in user.  We update it each time we log in a user here.
			await MobileAppDeviceXsDto.SetUserLoggedIn_22_3_1(PreferenceXamCache.Inst.DeviceID,userLogin.UserNum);
			return true;
		}

		public async Task<bool> AutoLogin(long userNum) {
			// An unknown user yields false rather than an exception, unlike Login.
			UserOdX userLogin = await UserAlvoRoDto.GetUserOdX_22_3_1(userNum);
			if(userLogin==null) {
				return false;
			}
			//The app device MobileAppDevice is used to track current signed in user.  We update it each time we log in a user here.
			SetLoggedIn(userLogin);
			await MobileAppDeviceXsDto.SetUserLoggedIn_22_3_1(PreferenceXamCache.Inst.DeviceID,userLogin.UserNum);
			return true;
		}

		public bool VerifyPIN(string PIN) {
			// Lockout triggers at exactly 5 failures; the count is cleared only by Logout.
			if(PreferenceXamCache.Inst.PinFailedAttempts==5) {
				throw new Exception("Too many failed attempts.");
			}
			bool validated = PreferenceXamCache.Inst.Pin == EncryptionUtils.HashSHA512(PIN);
			if(!validated) {
				PreferenceXamCache.Inst.PinFailedAttempts++;
				// The failure count rises before the message, so after the first miss it says 4
				// remaining.
				throw new Exception("Failed to validate, "+(5-PreferenceXamCache.Inst.PinFailedAttempts)+" remaining.");
			}
			// Each successful PIN entry pushes expiry forward by the full frequency in minutes.
			PreferenceXamCache.Inst.CurUserPINExpirey=DateTime.Now.AddMinutes(PreferenceXamCache.Inst.PinExpireyFrequency);
			return validated;
		}

		public bool IsClinicalUserLoggedIn(bool doCheckExpirey = true) {
			bool isLoggedIn = PreferenceXamCache.Inst.CurUserNum != 0;
			bool doesTokenExpire = false;
			// A frequency of 0 or less means never expire, and then no stored PIN is required
			// either.
			if(PreferenceXamCache.Inst.PinExpireyFrequency>0) {//Never Expire option
				isLoggedIn = isLoggedIn && !string.IsNullOrEmpty(PreferenceXamCache.Inst.Pin);
				doesTokenExpire = doCheckExpirey && DateTime.Now>PreferenceXamCache.Inst.CurUserPINExpirey;
			}
			return isLoggedIn && !doesTokenExpire;
		}

		public async Task<UserOdX> GetUserSecure() {
			// Throws instead of returning null when the PIN session has lapsed.
			if(!IsClinicalUserLoggedIn(true)) {
				throw new ApplicationException("User token has expired.");
			}
			return await UserAlvoRoDto.GetUserOdX_22_3_1(PreferenceXamCache.Inst.CurUserNum);
		}

		/// <summary>
		/// Resets all user global data.
		/// </summary>
		public async Task<bool> Logout() {
			//if we logout, then we will want to prompt again for the PIN.
			PreferenceXamCache.Inst.Pin="";
			// Reset to 1 so the next session can expire; 0 would skip the PIN check entirely.
			PreferenceXamCache.Inst.PinExpireyFrequency=1;//Do not want this being 0 because then it would never expire
			// MinValue makes any expiry check fail until a new login sets it.
			PreferenceXamCache.Inst.CurUserPINExpirey=DateTime.MinValue;
			PreferenceXamCache.Inst.CurUserName="";
			PreferenceXamCache.Inst.CurUserNum=0;
			PreferenceXamCache.Inst.ClinicNum=0;
			PreferenceXamCache.Inst.PinFailedAttempts=0;
			//Clear PatInfo Page
			await Injection.Resolve<IPatientInfo>().DeselectPatient(null);
			//Remove the userNum from the device when logged out of eClipboard.
			await MobileAppDeviceXsDto.SetUserLoggedIn_22_3_1(PreferenceXamCache.Inst.DeviceID,0);
			return true;
		}
		
		public void SetLoggedIn(UserOdX user) {
			PreferenceXamCache.Inst.Pin = user.Pin;
			PreferenceXamCache.Inst.PinExpireyFrequency = user.ExpirationFreq;
			// Expiry is in minutes from now; a frequency of 0 leaves it already passed, but then
			// expiry is never checked.
			PreferenceXamCache.Inst.CurUserPINExpirey = DateTime.Now.AddMinutes(user.ExpirationFreq);
			PreferenceXamCache.Inst.CurUserName = user.UserName;
			PreferenceXamCache.Inst.CurUserNum = user.UserNum;
			PreferenceXamCache.Inst.ClinicNum = user.ClinicNum;
		}
	}
}
