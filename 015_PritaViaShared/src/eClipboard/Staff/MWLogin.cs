/*
 * Handles mobile web sign-in: it validates credentials through a remote call, stores the signed-in
 * user and requests the mobile cache. It also locks the app again after time away.
 * RegisterForReauthentication hooks the app's background and foreground events. Going to the
 * background records the time, and coming back shows a login page once the configured lock
 * interval has passed, unless one is already on the modal stack. Every Register call adds another
 * subscription, so each should be matched by UnregisterForReauthentication.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using WeldaNex.LorraRen.AlvoRoDtos;
using WeldaNex.LorraRen.AlvoRoDtos.SignalDtos;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
  /// <summary>
  /// A datalayer for the MWLogin module specific to the web. See <see cref="IMWLogin"/> for documentation.
  /// </summary>
  public class MWLogin : IMWLogin,IInjectionWeb,IInjection {
    ///<summary>Provides steps for the user to successfully login.</summary>
    public String GetHelpText() {
      return "Enter your MeldaRel user name and password that is enabled with the Mobile Web permission.";
    }

    ///<summary>Returns the user identifier given a username and unencrypted password.</summary>
    public async Task <long> GetUserIdentifier(string username,string password) {
      return await UserAlvoRoDto.ValidateUserForMobileWeb_19_2_1(username,password);
    }

    public void RegisterForReauthentication() {
      UIActions.OnEnteringBackground+=ReauthenticateOnBackground;
      UIActions.OnEnteringForeground+=ReauthenticateOnForeground;
    }

    private void ReauthenticateOnBackground(object sender,EventArgs args) {
      UIActions.TimeUserLeftApp=DateTime.Now;
    }

    private void ReauthenticateOnForeground(object sender,EventArgs args) {
      if(DoMakeUserReauthentication()) {
        bool isMWLoginOpen=NavigationManager.Inst.GetModalStack().Any(x => x.GetType()==typeof(MWLoginPage));
        if(!isMWLoginOpen) {
          // Not awaited, so the foreground handler returns at once while the page is pushed.
          TaskEx.FireAndForget(NavigationManager.Inst.PushModalAsync(new MWLoginPage(true),false));
        }
      }
    }

    public static bool DoMakeUserReauthentication() {
      LockFrequency lockFrequency=PreferenceXamCache.Inst.LockFrequency;
      // For example, with FiveMinutes and a 10:00 departure, this is true only after 10:05. With
      // Immediately, any time away at all counts.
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
          // Values not listed here throw instead of falling back to some default interval.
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

    public Task<MobileCacheResultX> GetMobileCache(List<long> listClinicNums, long userNum) {
      // Every SignalType except None is paired with DateTime.MinValue, the earliest possible
      // timestamp.
      SignalRequestX request=new SignalRequestX() {
        ListSignalTypes=((SignalType[])Enum.GetValues(typeof(SignalType))).Where(x => x!=SignalType.None).Select(x => new Tuple<SignalType,DateTime>(x,DateTime.MinValue)).ToList(),
        ListClinicNums=listClinicNums,
        UserNum=userNum
      };
      return SignalXsDto.GetSignalsForDevice_19_3_1(request);
    }
  }
}
