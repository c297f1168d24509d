/*
 * Accepts only fixed demo credentials and keeps all login state in the shared PreferenceXamCache
 * instance, without any server calls. Login sets the user number and a five-minute PIN expiry, and
 * CreatePin stores the PIN exactly as typed. VerifyPIN compares against that stored PIN and counts
 * failures. IsClinicalUserLoggedIn reads those same fields, so it reports logged in only after
 * both Login and CreatePin have run.
 */
using PritaVia.Base;
using System;
using System.Threading.Tasks;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Common
{
	///<summary>Implements IUserOD in the subset which is the minimum requirement for login pages.</summary>
	internal class UserODDemo : IUserOD, IInjectionWeb
	{
		public Task<bool> CreatePin(string userName, string pass, string PIN) {
			if(userName=="Demo" && pass=="Password") {
				PreferenceXamCache.Inst.Pin=PIN;
				return Task.FromResult(true);
			}
			throw new Exception("Demo credentials:\r\n UserName: \"Demo\" \r\n Password: \"Password\"");
		}

		public bool IsClinicalUserLoggedIn(bool doCheckExpirey=true) {
			bool isLoggedIn=PreferenceXamCache.Inst.CurUserNum!=0 && !string.IsNullOrEmpty(PreferenceXamCache.Inst.Pin);
			// Expiry is checked whatever PinExpireyFrequency holds; after Logout sets
			// CurUserPINExpirey to DateTime.MinValue, any check with doCheckExpirey true reports
			// expired.
			bool doesTokenExpire=doCheckExpirey && DateTime.Now>PreferenceXamCache.Inst.CurUserPINExpirey;
			return isLoggedIn && !doesTokenExpire;
		}

		public Task<bool> Login(string userName, string pass) {
			if(userName=="Demo" && pass=="Password") {
				PreferenceXamCache.Inst.CurUserNum=1;
				PreferenceXamCache.Inst.PinExpireyFrequency=5;//can't be 0, which will never expire
				PreferenceXamCache.Inst.CurUserPINExpirey=DateTime.Now.AddMinutes(PreferenceXamCache.Inst.PinExpireyFrequency);
				return Task.FromResult(true);
			}
			throw new Exception("Demo credentials:\r\n UserName: \"Demo\" \r\n Password: \"Password\"");
		}

		public Task<bool> Logout() {
			PreferenceXamCache.Inst.Pin="";
			PreferenceXamCache.Inst.CurUserPINExpirey=DateTime.MinValue;
			PreferenceXamCache.Inst.CurUserNum=0;
			PreferenceXamCache.Inst.ClinicNum=-1;
			PreferenceXamCache.Inst.PinFailedAttempts=0;
			return Task.FromResult(true);
		}

		public bool VerifyPIN(string PIN) {			
			if(PreferenceXamCache.Inst.PinFailedAttempts==5) {
				PreferenceXamCache.Inst.PinFailedAttempts++;//so user can't try forever without waiting for expirey
				throw new Exception("Too many failed attempts.");
			}
			// Compared as plain text, since CreatePin stored the PIN unhashed.
			bool validated = PreferenceXamCache.Inst.Pin == PIN;
			if(!validated) {
				PreferenceXamCache.Inst.PinFailedAttempts++;
				// The count is bumped before the message is built, so the first failure reports 4
				// remaining and the fifth reports 0.
				throw new Exception("Failed to validate, "+(5-PreferenceXamCache.Inst.PinFailedAttempts)+" remaining.");
			}
			PreferenceXamCache.Inst.CurUserPINExpirey=DateTime.Now.AddMinutes(PreferenceXamCache.Inst.PinExpireyFrequency);
			return validated;
		}

		/// <summary>
		/// Returns the same fixed user on every call, without checking login or expiry.
		/// </summary>
		public async Task<UserOdX> GetUserSecure() {
			return new UserOdX(){UserName="Demo",UserNum=1,Pin=PreferenceXamCache.Inst.Pin,ProvNum=1,ClinicNum=0};
		}

		public async Task<bool> AutoLogin(long userNum) {
			return false;
		}
	}
}
