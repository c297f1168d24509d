using System;
using System.Linq;
using PritaVia.Base;
using Newtonsoft.Json;
using System.Threading.Tasks;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;
using Xamarin.Forms.Internals;

namespace PritaVia.Shared.eClipboard.Common {
	public class UserOD : IUserOD {
		private static UserOdX _inst;
		public static UserOdX Inst {
			get {
				return _inst;
			}
			set {
				_inst = value;
			}
		}

		public async Task<bool> CreatePin(string userName,string pass,string PIN) {
			// The PIN is hashed with SHA-512 before it leaves the device, so the server stores the
			// hash and VerifyPIN compares hashes.
			PIN = EncryptionUtils.HashSHA512(PIN);
			var user= await UserAlvoRoDto.SetUserOdXClinicalPIN_22_3_1(userName,pass,PIN);
			if(user==null) {
				throw new Exception("Invalid user or password.");
			}
			SetLoggedIn(user);
			return true;
		}
		///<summary>Validates username and password. Sets currently logged in user for this device.</summary>
		public async Task<bool> Login(string userName,string password,bool isInitialLogin = false) {
			var user = await UserAlvoRoDto.GetUserOdXValidateUserForCheckin_22_3_1(userName,password);
			if(user==null) {
				throw new Exception("Invalid user or password.");//Invalid username or password.
			}
			if(PersistentProperties.AppCur==AlvoNorTarget.eClipboardClinical && isInitialLogin) {
				// A restricted user must have the device's current clinic in their list. Otherwise
				// the login is rejected before the session state is set.
				if(user.ClinicIsRestricted && !user.ListAvailableClinics.Contains(PreferenceXamCache.Inst.ClinicNum)) {
					//Force user to choose another clinic
					var vm=NavigationManager.Inst.GetTopViewModel();
					throw new Exception("This user does not have permission to access this clinic ("+Injection.ResolveCache<ClinicCache>().GetOneByPK(PreferenceXamCache.Inst.ClinicNum).Abbr+
						"). If this problem persists, logout and try again.");
				}
			}
			SetLoggedIn(user);
			await MobileAppDeviceXsDto.SetUserLoggedIn_22_3_1(PreferenceXamCache.Inst.DeviceID,user.UserNum);
			
			if(PersistentProperties.AppCur==AlvoNorTarget.eClipboardClinical && isInitialLogin) {
				//Setup cache manager, signal processors, etc.
				await ODMCacheManager.Inst.Init();
				if(user.ClinicIsRestricted) {
					Injection.ResolveCache<MobileCacheX>().ListAvailableClinicNums=user.ListAvailableClinics;
				}
				else {
					Injection.ResolveCache<MobileCacheX>().ListAvailableClinicNums=PersistentProperties.ListAvailableClinicNums;
				}
				await ODMSignalProcessor.Inst.Init();
				await ConnectionManager.Inst.Init();
				await Injection.Resolve<IUserOD>().GetInstProviderDashboardData();
			}

			return true;
		}

		///<summary>Auto login using the 'CurUserNum' as the current logged in user.</summary>
		public async Task<bool> AutoLogin(long userNum) {
			var user=await UserAlvoRoDto.GetUserOdX_22_3_1(userNum);
			if(user==null) {
				return false;
			}
			SetLoggedIn(user);
			await MobileAppDeviceXsDto.SetUserLoggedIn_22_3_1(PreferenceXamCache.Inst.DeviceID,user.UserNum);
			return true;
		}

		///<summary>Validates PIN against HashedPIN for the currently logged in user.</summary>
		public bool VerifyPIN(string PIN) {
			// Lockout is exact equality at 5 failures. Only Logout resets the counter, so a user
			// who reaches 5 stays locked until they log out.
			if(PreferenceXamCache.Inst.PinFailedAttempts==5) {
				throw new Exception("Too many failed attempts.");
			}
			var valid=(PreferenceXamCache.Inst.Pin==EncryptionUtils.HashSHA512(PIN));
			if(!valid) {
				PreferenceXamCache.Inst.PinFailedAttempts++;
				// The count is incremented before the message is built, so the first failure
				// reports 4 remaining and the fifth reports 0.
				throw new Exception("Failed to validate, "+ (5-PreferenceXamCache.Inst.PinFailedAttempts).ToString()+ " remaining.");
			}
			// A correct PIN pushes expiry forward by PinExpireyFrequency minutes. For example, a
			// frequency of 15 at 10:00 extends the session to 10:15.
			PreferenceXamCache.Inst.CurUserPINExpirey=DateTime.Now.AddMinutes(PreferenceXamCache.Inst.PinExpireyFrequency);
			return valid;
		}

		///<summary>Determines if the current user is logged in. Pass false into doCheckExpirey if you don't want to check expirey.</summary>
		public bool IsClinicalUserLoggedIn(bool doCheckExpirey=true) {
			bool isLoggedIn=PreferenceXamCache.Inst.CurUserNum!=0;//CurUserNum is set from AutoLogin or UserODVerifyCredentials
			bool isExpired=false;
			// PIN presence and expiry are only enforced when a positive frequency is set. With 0,
			// a nonzero CurUserNum alone counts as logged in.
			if(PreferenceXamCache.Inst.PinExpireyFrequency>0) {//0 PIN expirey frequency means the user is logged in until they log out.
				isLoggedIn&=!string.IsNullOrEmpty(PreferenceXamCache.Inst.Pin);
				isExpired=doCheckExpirey && DateTime.Now>PreferenceXamCache.Inst.CurUserPINExpirey;
			}
			return isLoggedIn && !isExpired;
		}

		///<summary>Gets the logged in user with all default PropertyChangedBehavior instantiated for saving to the database.
		///Throws if the current user is not logged in, which is determined by IsClinicalUserLoggedIn(true)</summary>
		public async Task<UserOdX> GetUserSecure() {
			if(!IsClinicalUserLoggedIn(true)) {
				throw new ApplicationException("User token has expired.");
			}
			return await UserAlvoRoDto.GetUserOdX_22_3_1(PreferenceXamCache.Inst.CurUserNum);
		}
		///<summary>Logs out the current user.</summary>
		public async Task<bool> Logout() {
			//Reset PreferenceCache
			PreferenceXamCache.Inst.Pin="";
			// This is reset to 1 rather than 0, so after logout IsClinicalUserLoggedIn still
			// requires a PIN and checks expiry.
			PreferenceXamCache.Inst.PinExpireyFrequency=1;
			PreferenceXamCache.Inst.CurUserPINExpirey=DateTime.MinValue;
			PreferenceXamCache.Inst.CurUserName="";
			PreferenceXamCache.Inst.CurUserNum=0;
			PreferenceXamCache.Inst.ClinicNum=0;
			PreferenceXamCache.Inst.PinFailedAttempts=0;
			Injection.Resolve<IViewManager>().RefreshMasterFlyout();
			//Clear out any patient/appointment information that might have been accidentally left up
			await Injection.Resolve<IPatientInfo>().DeselectPatient(null);
			//Reset MobileAppDevice row's linkage to UserOdX.
			await MobileAppDeviceXsDto.SetUserLoggedIn_22_3_1(PreferenceXamCache.Inst.DeviceID,0);
			// Signal processing, connections and cache are stopped after the device row is
			// unlinked, and in the reverse order of their start in Login.
			await ODMSignalProcessor.Inst.End();
			await ConnectionManager.Inst.End();
			await ODMCacheManager.Inst.End();
			// Clearing Inst also drops the cached dashboard, so the next login always fetches it
			// again.
			Inst = null;
			return true;
		}

		///<summary>Sets the following for the passed in user on CurUser information in PreferenceXamCache.
		/// Currently logged in user.</summary>
		public void SetLoggedIn(UserOdX user) {
			PreferenceXamCache.Inst.Pin=user.Pin;
			PreferenceXamCache.Inst.PinExpireyFrequency=user.ExpirationFreq;
			// Expiry is counted from now, so a fresh login always starts a full PIN window.
			PreferenceXamCache.Inst.CurUserPINExpirey=DateTime.Now.AddMinutes(user.ExpirationFreq);
			PreferenceXamCache.Inst.CurUserName=user.UserName;
			PreferenceXamCache.Inst.CurUserNum=user.UserNum;
			Inst=user;
		}

		public async Task<ProviderDashboardDataX> GetInstProviderDashboardData(bool forceRefresh = false) {
			// Refetches when forced, when nothing is held, or when the held data is over an hour
			// old. If no user is held, the data fetched is returned without being kept.
			if(forceRefresh || Inst?.ProviderDashboardData==null || (DateTime.Now -Inst?.ProviderDashboardData.DateTimeLastUpdated)?.TotalHours>1) {//>1 hour
				//Not accurate as a cache manager.
				var data=await ProviderDashboardDataXsDto.GetProviderDashboard_22_4_1(Inst?.ProvNum??0,DateTime.Now,PreferenceXamCache.Inst.ClinicNum);
				if(Inst==null) {
					return data;
				}
				Inst.ProviderDashboardData=data;
			}
			return Inst.ProviderDashboardData;
		}
	}

	class UserODDemo : IUserOD {
		#region IUserOD

		public Task<bool> CreatePin(string userName,string pass,string PIN) {
			if(userName=="Demo" && pass=="Password") {
				PreferenceXamCache.Inst.Pin=PIN;
				return Task.FromResult(true);
			}
			else {
				throw new Exception("Demo credentials:\r\n UserName: \"Demo\" \r\n Password: \"Password\"");
			}
		}

		public bool IsClinicalUserLoggedIn(bool doCheckExpirey=true) {
			// The demo always requires a stored PIN and always checks expiry, whatever the
			// frequency.
			bool isLoggedIn=PreferenceXamCache.Inst.CurUserNum!=0 && !string.IsNullOrEmpty(PreferenceXamCache.Inst.Pin);
			bool isExpired=doCheckExpirey && DateTime.Now>PreferenceXamCache.Inst.CurUserPINExpirey;
			return isLoggedIn && !isExpired;
		}

		public async Task<bool> Login(string userName,string pass,bool isInitialLogin = false) {
			if(userName=="Demo" && pass=="Password") {
				PreferenceXamCache.Inst.CurUserNum=1;
				PreferenceXamCache.Inst.PinExpireyFrequency=5;
				PreferenceXamCache.Inst.CurUserPINExpirey=DateTime.Now.AddMinutes(PreferenceXamCache.Inst.PinExpireyFrequency);
				if(PersistentProperties.AppCur==AlvoNorTarget.eClipboardClinical && isInitialLogin) {
					await ODMCacheManager.Inst.Init();//As the real login sets up the caches that the clinician's modules read.
				}
				return true;
			}
			else {
				throw new Exception("Demo credentials:\r\n UserName: \"Demo\" \r\n Password: \"Password\"");
			}
		}

		public Task<bool> Logout() {
			PreferenceXamCache.Inst.Pin="";
			PreferenceXamCache.Inst.CurUserPINExpirey=DateTime.MinValue;
			PreferenceXamCache.Inst.CurUserNum=0;
			// The demo uses -1 instead of the 0 used by UserOD.Logout.
			PreferenceXamCache.Inst.ClinicNum=-1;//Forces clinic chooser after login.
			PreferenceXamCache.Inst.PinFailedAttempts=0;
			return Task.FromResult(true);
		}

		public bool VerifyPIN(string PIN) {
			if(PreferenceXamCache.Inst.PinFailedAttempts==5) {
				// At the limit the counter keeps growing past 5, so every later call also skips
				// the equality check in this branch.
				PreferenceXamCache.Inst.PinFailedAttempts++;
				throw new Exception("Too many failed attempts.");
			}
			// The demo stores and compares the PIN in plain form, matching CreatePin here, which
			// does not hash.
			var valid=(PreferenceXamCache.Inst.Pin==PIN);
			if(!valid) {
				PreferenceXamCache.Inst.PinFailedAttempts++;
				throw new Exception("Failed to validate, "+ (5-PreferenceXamCache.Inst.PinFailedAttempts).ToString()+ " remaining.");
			}
			PreferenceXamCache.Inst.CurUserPINExpirey=DateTime.Now.AddMinutes(PreferenceXamCache.Inst.PinExpireyFrequency);
			return valid;
		}

		public async Task<UserOdX> GetUserSecure() {
			return new UserOdX { UserName="Demo",UserNum=1,Pin=PreferenceXamCache.Inst.Pin,ProvNum=1,ClinicNum=0 };
		}
		#endregion

		#region IUserOD
		public async Task<bool> AutoLogin(long userNum) {
			return false;
		}

		public Task<ProviderDashboardDataX> GetProviderDashboardData(long provNum,DateTime date) {
			return Task.FromResult(new ProviderDashboardDataX());
		}

		public Task<ProviderDashboardDataX> GetInstProviderDashboardData(bool forceResfresh = false) {
			return Task.FromResult(new ProviderDashboardDataX());
		}
		#endregion
	}
}
