using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>Checks now and then that the office's version is still the one the app signed in to. The login page sets OnTimerExpired (the
	///check) and starts the timer; when the time runs out the check runs once, and starts the timer again when nothing changed.</summary>
	public class VersionCheckingManager {
		public static VersionCheckingManager Inst { get; }=new VersionCheckingManager();

		private readonly object _lock=new object();
		///<summary>Counts the timers started; a timer runs the check only if no other was started or stopped since.</summary>
		private int _timerNum;

		///<summary>How long the timer runs before the check.</summary>
		public TimeSpan TimerInterval { get; set; }=TimeSpan.FromMinutes(10);

		///<summary>The check, run when the timer runs out.</summary>
		public Action OnTimerExpired { get; set; }

		///<summary>Starts the timer (again, from the full interval). It runs on the device's main thread, where the check shows its pages.</summary>
		public void StartTimer() {
			int timerNum;
			lock(_lock) {
				timerNum=++_timerNum;
			}
			Device.StartTimer(TimerInterval,() => {
				lock(_lock) {
					if(timerNum!=_timerNum) {
						return false;
					}
				}
				RunOnTimerExpired();
				return false;
			});
		}

		public void StopTimer() {
			lock(_lock) {
				_timerNum++;
			}
		}

		///<summary>Runs the check now (the office answered that the version changed), instead of when the timer runs out.</summary>
		public Task ForceOnExpired() {
			RunOnTimerExpired();
			return Task.CompletedTask;
		}

		private void RunOnTimerExpired() {
			StopTimer();
			OnTimerExpired?.Invoke();
		}
	}
}
