using System;
using System.Reflection;
using System.Threading;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>Ends the session of a page marked IdleSessionTracking when it stays open too long: the app then goes to its home page with the
	///session marked expired.</summary>
	public class IdleSessionManager {
		public static IdleSessionManager Inst { get; }=new IdleSessionManager();

		private readonly object _lock=new object();
		private Timer _timer;

		///<summary>Starts timing the page shown (the top view model's IdleSessionTracking gives the time).</summary>
		public void StartTrackSession() {
			IdleSessionTrackingAttribute attribute=NavigationManager.Inst.GetTopViewModel()?.GetType().GetCustomAttribute<IdleSessionTrackingAttribute>();
			int secondsMaxIdle=attribute?.SecondsMaxIdle ?? 900;
			lock(_lock) {
				_timer?.Dispose();
				_timer=new Timer(_ => StopTrackSession(true),null,TimeSpan.FromSeconds(secondsMaxIdle),Timeout.InfiniteTimeSpan);
			}
		}

		///<summary>Stops timing; when the session expired, goes to the home page.</summary>
		public void StopTrackSession(bool isIdleSessionExpired) {
			lock(_lock) {
				_timer?.Dispose();
				_timer=null;
			}
			if(isIdleSessionExpired) {
				Device.BeginInvokeOnMainThread(() => NavigationManager.Inst.GoToHomePage(true));
			}
		}
	}
}
