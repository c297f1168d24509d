/*
 * Handles the live login: it checks credentials through the server DTO, stores the user name and
 * number in preferences, and asks for every signal type to fill the mobile cache. It also locks
 * the app again after a set time away: the background event records when the user left, and the
 * foreground event shows the login page modally once the time allowed by the LockFrequency
 * preference has passed.
 */
using PritaVia.Base;
using PritaVia.Shared;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using TaskEx=PritaVia.Base.TaskEx;

namespace PritaVia.Shared.MobileWeb {
	public class MWLogin:IMWLogin,IInjectionWeb,IInjection {
		public string GetHelpText() {
			return "Enter your MeldaRel user name and password that is enabled with the Mobile Web permission.";
		}
		
		public async Task<long> GetUserIdentifier(string username,string password) {
			return await UserAlvoRoDto.ValidateUserForMobileWeb_19_2_1(username,password);
		}
		
		public void RegisterForReauthentication() {
			// Must be paired with UnregisterForReauthentication, because each call adds the
			// handlers again and they would otherwise run more than once.
			UIActions.OnEnteringBackground+=ReauthenticateOnBackground;
			UIActions.OnEnteringForeground+=ReauthenticateOnForeground;
		}
		
		private void ReauthenticateOnBackground(object sender,EventArgs args) {
			UIActions.TimeUserLeftApp=DateTime.Now;
		}
		
		private void ReauthenticateOnForeground(object sender,EventArgs args) {
			// Pushes no second login page when one is already on the modal stack.
			if(DoMakeUserReauthentication() && !NavigationManager.Inst.GetModalStack().Any(x=>x.GetType()==typeof(MWLoginPage))) {
				TaskEx.FireAndForget(NavigationManager.Inst.PushModalAsync(new MWLoginPage(true),false));
			}
		}
		
		public static bool DoMakeUserReauthentication() {
			var lockFrequency=PreferenceXamCache.Inst.LockFrequency;
			
			// For example, if the user left at 10:00 with ThreeMinutes, the app locks when it
			// returns after 10:03. With Immediately, any later return locks it.
			return UIActions.TimeUserLeftApp.AddMinutes(GetMinutesForLockFrequency(lockFrequency))<DateTime.Now;
		}
		
		private static int GetMinutesForLockFrequency(LockFrequency freq) {
			switch(freq) {
				case LockFrequency.Immediately:
					return 0;
				case LockFrequency.OneMinute:
					return 1;
				case LockFrequency.ThreeMinutes:
					return 3;
				case LockFrequency.FiveMinutes:
					return 5;
				default:
					// A LockFrequency value not listed here throws instead of picking a default
					// time.
					throw new ApplicationException("Unknown LockFrequency: "+freq.ToString());
			}
		}
		
		public void SaveCredentials(string username,long userId) {
			PreferenceXamCache.Inst.CurUserName=username;
			PreferenceXamCache.Inst.CurUserNum=userId;
		}
		
		public void UnregisterForReauthentication() {
			UIActions.OnEnteringBackground-=ReauthenticateOnBackground;
			UIActions.OnEnteringForeground-=ReauthenticateOnForeground;
		}

		public Task<MobileCacheResultX> GetMobileCache(List<long> listClinicNums,long userNum) {
			// Requests every signal type except None, each dated DateTime.MinValue, so the server
			// is asked for everything rather than only recent changes.
			var signalReq=new SignalRequestX() {
				ListSignalTypes=Enum.GetValues(typeof(SignalType)).Cast<SignalType>().Where(x=>x!=SignalType.None).Select(x=>new Tuple<SignalType,DateTime>(x,DateTime.MinValue)).ToList<Tuple<SignalType,DateTime>>(),
				ListClinicNums=listClinicNums,
				UserNum=userNum
			};
			return SignalXsDto.GetSignalsForDevice_19_3_1(signalReq);
		}
	}
}
