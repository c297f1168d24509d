using System;
using System.Threading;
using System.Threading.Tasks;

namespace PritaVia.Base {
	///<summary>Checks now and then that the office's version is still the one the app signed in to. The login page sets OnTimerExpired (the
	///check) and starts the timer; when the time runs out the check runs once, and starts the timer again when nothing changed.</summary>
	public class VersionCheckingManager {
		public static VersionCheckingManager Inst { get; }=new VersionCheckingManager();

		private readonly object _lock=new object();
		private Timer _timer;

		///<summary>How long the timer runs before the check.</summary>
		public TimeSpan TimerInterval { get; set; }=TimeSpan.FromMinutes(10);

		///<summary>The check, run when the timer runs out.</summary>
		public Action OnTimerExpired { get; set; }

		///<summary>Starts the timer (again, from the full interval).</summary>
		public void StartTimer() {
			lock(_lock) {
				_timer?.Dispose();
				_timer=new Timer(_ => RunOnTimerExpired(),null,TimerInterval,Timeout.InfiniteTimeSpan);
			}
		}

		public void StopTimer() {
			lock(_lock) {
				_timer?.Dispose();
				_timer=null;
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
