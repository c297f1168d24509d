using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.Checkin;
using PritaVia.Shared.MobileWeb;
using WeldaNex.WebTypes;
using Xamarin.Forms;

namespace PritaVia.Shared {
	/// <summary>
	/// Base for the app's singleton background managers. Init adds the instance to a shared static
	/// list so they can be paused, resumed and ended together, and End removes it. Once End has
	/// run, the subclass is expected to replace its singleton through ClearInstance.
	/// </summary>
	public abstract class ManagerAbs {
		private List<Task> _listTasksToWaitOn = new List<Task>();
		private object _lockListTasks = new object();
		protected bool _hasEndBeenRequested { get; private set; }
		protected bool _isManagerPaused { get; private set; }
		protected bool _hasManagerBeenStarted { get; private set; }

		public Task Init() {
			// An ended manager cannot be started again. The caller has to use the fresh instance
			// that ClearInstance put in place.
			if(_hasEndBeenRequested) {
				throw new ApplicationException("Calling Init in ManagerAbs but _hasEndBeenRequested is true.");
			}
			// Only the first Init registers the manager, so calling Init twice never adds a
			// duplicate entry to the running list. OnInit still runs on every call.
			if(!_hasManagerBeenStarted) {
				lock(_lockListRunningManagers) {
					_listRunningManager.Add(this);
				}
			}
			_hasManagerBeenStarted = true;
			return OnInit();
		}

		public Task Pause() {
			_isManagerPaused = true;
			return OnPause();
		}

		public Task Resume() {
			_isManagerPaused = false;
			return OnResume();
		}

		public async Task End() {
			// Ending a manager that was never started does nothing. In particular it skips
			// ClearInstance, so the current instance stays in place.
			if(!_hasManagerBeenStarted) {
				return;
			}
			_hasEndBeenRequested=true;
			//Each manager can define what should happen before we block the requesting thread so that all mangers can wait at once for their own shutdowns instead of waiting for each manager one at a time.
			await OnEnd();
			// Waits on a copy, because finishing tasks remove themselves from the list while this
			// waits.
			List<Task> listTasksToWaitOn;
			lock(_lockListTasks) {
				listTasksToWaitOn=new List<Task>(_listTasksToWaitOn);
			}
			await TaskEx.WhenAll(listTasksToWaitOn);//Wait for all of this manager's async tasks to finish.
			lock(_lockListRunningManagers) {
				_listRunningManager.Remove(this);
			}
			// Runs last, after all tracked tasks have finished, so work in flight still finishes
			// on the old instance.
			ClearInstance();
		}

		protected virtual async Task OnInit() {
		}

		protected virtual async Task OnPause() {
		}

		protected virtual async Task OnResume() {
		}

		protected virtual async Task OnEnd() {
		}

		///<summary>This is a helper method that is to keep track of what the manager is waiting on, and while tracking, it also fires off the task.  You can pass in as many tasks as you want at a time.  End is blocked until all currently waiting tasks are finished processing.</summary>
		protected void ManagerFireAndForget(Func<Task> funcTask, bool doBlockManagerEndUntilComplete = true) {
			ManagerFireAndForget(funcTask(), doBlockManagerEndUntilComplete);
		}

		///<summary>This is a helper method that is to keep track of what the manager is waiting on, and while tracking, it also fires off the task.  You can pass in as many tasks as you want at a time.  End is blocked until all currently waiting tasks are finished processing.</summary>
		protected void ManagerFireAndForget(Task task, bool doBlockManagerEndUntilComplete = true) {
			// A task that is not tracked is still awaited here, but End will not wait for it. That
			// suits work such as logout, which ends managers itself and would otherwise wait on
			// itself.
			TaskEx.FireAndForget(async () => {
				//An outer try/finally is not necessary for this scenario.
				try {
					if(doBlockManagerEndUntilComplete) {
						lock(_lockListTasks) {
							_listTasksToWaitOn.Add(task);
						}
					}
					//All unhandled exceptions are reported from the caller of ManagerFireAndForget which is TaskEx.FireAndForget.
					await task;
				}finally {
					if(doBlockManagerEndUntilComplete) {
						lock(_lockListTasks) {
							_listTasksToWaitOn.Remove(task);
						}
					}
				}
			});
		}



		/// <summary>
		/// Holds every started manager that has not ended yet. It is always read through a snapshot
		/// taken under the lock, so a manager can call End while a loop is running.
		/// </summary>
		private static List<ManagerAbs> _listRunningManager = new List<ManagerAbs>();
		private static object _lockListRunningManagers = new object();

		public static async Task PauseAllManagers() {
			List<ManagerAbs> listManagerAbs;
			lock(_lockListRunningManagers) {
				listManagerAbs=new List<ManagerAbs>(_listRunningManager);
			}
			foreach(ManagerAbs managerAbs in listManagerAbs) {
				await managerAbs.Pause();
			}
		}

		public static async Task ResumeAllManagers() {
			List<ManagerAbs> listManagerAbs;
			lock(_lockListRunningManagers) {
				listManagerAbs=new List<ManagerAbs>(_listRunningManager);
			}
			foreach(ManagerAbs managerAbs in listManagerAbs) {
				await managerAbs.Resume();
			}
		}

		/// <summary>
		/// Ordered shutdown: signal processing first, then push, connection and SMS in parallel,
		/// then the caches. Any manager still registered after that is ended one at a time.
		/// </summary>
		public static async Task EndAllManagers() {
			//Call end on all known singleton managers
			//Signal processor needs to be done first since it is the one mostly based on user interaction.
			await SignalProcessor.Inst.End();
			//The newer generation's signal processors (part 003's copy) end first too.
			await Managers.Common.SignalProcessorAbs<eClipboard.Staff.ELVOVELSignalProcessor,eClipboard.Staff.ELVOVELCacheManager>.Inst.End();
			await Managers.Common.SignalProcessorAbs<eClipboard.Patient.eClipSignalProcessor,eClipboard.Patient.eClipCacheManager>.Inst.End();
			//This section waits on push notification, the actual transfer of requests from the web server, and sms message processing.
			await TaskEx.WhenAll(
				PushProcessor.Inst.End(),
				ConnectionManager.Inst.End(),
				SmsManager.Inst.End(),
				eClipboard.Staff.SmsManager.Inst.End()
			);//Still need to wait for web requests in the push processor to finish or they could throw behind the scenes which would then crash the app.
			await CacheManager.Inst.End();//Shouldn't throw anything, so run it at the end.  Does not need to process one at a time.
			await eClipboard.Staff.ELVOVELCacheManager.Inst.End();
			await eClipboard.Patient.eClipCacheManager.Inst.End();
			List<ManagerAbs> listManagerAbs;
			lock(_lockListRunningManagers) {
				listManagerAbs=new List<ManagerAbs>(_listRunningManager);
			}
			// Managers already ended above have removed themselves, so only the rest are ended
			// here.
			foreach(ManagerAbs managerAbs in listManagerAbs) {
				await managerAbs.End();
			}
		}

		public abstract void ClearInstance();

	}
}
