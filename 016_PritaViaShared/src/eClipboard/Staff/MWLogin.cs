/*
 * Handles staff sign-in for the mobile web: it validates credentials through a server call, stores
 * the user name and number in PreferenceXamCache, and requests the initial signal cache.
 * Registering for reauthentication hooks the app's background and foreground events. Leaving
 * records the time, and returning compares the elapsed time with the lock frequency and pushes a
 * modal login page when needed. RegisterVersionBridge installs a delegate that turns serialized
 * exceptions into eService log entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Common;
using Newtonsoft.Json;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class MWLogin : IMWLogin,IInjectionWeb
	{
		public string GetHelpText() {
			return "Enter your Molarware user name and password that is enabled with the Mobile Web permission.";
		}

		public async Task<long> GetUserIdentifier(string username,string password) {
			return await UserAlvoRoDto.ValidateUserForMobileWeb_19_2_1(username,password);
		}
		public void RegisterForReauthentication() {
			// Each call adds another handler pair; UnregisterForReauthentication removes one pair.
			UIActions.OnEnteringBackground+= ReauthenticateOnBackground;
			UIActions.OnEnteringForeground+= ReauthenticateOnForeground;
		}

		private void ReauthenticateOnBackground(object sender,EventArgs args) {
			UIActions.TimeUserLeftApp = DateTime.Now;
		}

		private void ReauthenticateOnForeground(object sender,EventArgs args) {
			if(DoMakeUserReauthentication()) {
				// Skips the push when a login page is already on the modal stack, so pages do not
				// pile up.
				if(!NavigationManager.Inst.GetModalStack().Any(x => x.GetType()==typeof(MWLoginPage))) { //Authentication page not visible, show a new one
					var t = NavigationManager.Inst.PushModalAsync(new MWLoginPage(true),false);
					TaskEx.FireAndForget(t);
				}
			}
		}

		/// <summary>
		/// For example, FiveMinutes with TimeUserLeftApp at 10:00 returns true only after 10:05;
		/// Immediately adds zero minutes, so any later time requires sign-in.
		/// </summary>
		public static bool DoMakeUserReauthentication() {
			LockFrequency lockFrequency = PreferenceXamCache.Inst.LockFrequency;
			return UIActions.TimeUserLeftApp.AddMinutes(GetMinutesForLockFrequency(lockFrequency))<DateTime.Now;
		}

		private static int GetMinutesForLockFrequency(LockFrequency freq) {
			int minutes = 0;
			switch(freq) {
				case LockFrequency.OneMinute:
					minutes=1;
					break;
				case LockFrequency.ThreeMinutes:
					minutes=3;
					break;
				case LockFrequency.FiveMinutes:
					minutes=5;
					break;
				case LockFrequency.Immediately:
					break;
				default:
					// Any LockFrequency not listed above throws instead of picking a default.
					throw new ApplicationException("Unknown LockFrequency: "+freq.ToString());
			}
			return minutes;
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
			return SignalXsDto.GetSignalsForDevice_19_3_1(new SignalRequestX()
			{
				ListSignalTypes=Enum.GetValues(typeof(SignalType)).Cast<SignalType>().Where(x => x!=default(SignalType)).Select(x => Tuple.Create(x,DateTime.MinValue)).ToList(),
				ListClinicNums=listClinicNums,
				UserNum=userNum,
			});
		}

		public void RegisterVersionBridge() {
			VersionBridge.Inst.MakeEServiceLogEntryFromException=(ex) => { 
				XamException xamEx = JsonConvert.DeserializeObject<XamException>(ex);
				// VerifyPin failures return an empty string without making a local log entry.
				if(xamEx.EServiceActionUsed==EServiceLogEnumX.eServiceAction.VerifyPin) {
					return Task.FromResult(""); //This error can be logged just as serverData (since it is happening on the server already).
				}
				return Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(xamEx.EServiceActionUsed,EServiceLogEnumX.eServiceType.LogData,EServiceLogEnumX.FKeyType.Unspecified,
					xamEx.ClinicNum,xamEx.PatNum,0,PersistentProperties.LogSessionGuid,xamEx.Message.Substring(0,Math.Min(xamEx.Message.Length,255)));
			};
		}
	}
}
