/*
 * Provides a shared lifecycle for long-lived managers. Init adds the instance to a static list of
 * running managers and runs the subclass hook. Pause and Resume set a flag and call their hooks.
 * End marks the manager as ending, runs OnEnd, waits for its tracked background tasks, removes it
 * from the list and then calls ClearInstance. Static methods pause, resume or end every registered
 * manager, and ending first stops certain named singletons in a fixed order.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Managers.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PritaVia.Shared {
	public abstract class ManagerAbs {
		/// <summary>
		/// Holds the background tasks started through ManagerFireAndForget that End must await
		/// before ClearInstance runs. It is always accessed under _lockListTasks.
		/// </summary>
		List<Task> _listTasksToWaitOn =new List<Task>();
		object _lockListTasks=new object();
		protected bool _hasEndBeenRequested { get; private set; }=false;
		protected bool _isManagerPaused { get; private set; }=false;
		protected bool _hasManagerBeenStarted { get; private set; }=false;

		/// <summary>
		/// Holds every manager that has called Init and has not finished End. This list is shared
		/// by all subclasses.
		/// </summary>
		static List<ManagerAbs> _listRunningManager=new List<ManagerAbs>();
		static object _lockListRunningManagers=new object();

		protected ManagerAbs() {
		}

		public abstract void ClearInstance();

		/// <summary>
		/// Once End has been requested, Init throws. A repeated Init adds the instance to the list
		/// only once but runs OnInit again.
		/// </summary>
		public Task Init() {
			if(_hasEndBeenRequested) {
				throw new ApplicationException("Calling Init in ManagerAbs but _hasEndBeenRequested is true.");
			}
			if(!_hasManagerBeenStarted) {
				lock(_lockListRunningManagers) {
					_listRunningManager.Add(this);
				}
			}
			_hasManagerBeenStarted=true;
			return OnInit();
		}

		public Task Pause() {
			_isManagerPaused=true;
			return OnPause();
		}
		public Task Resume() {
			_isManagerPaused=false;
			return OnResume();
		}
		public async Task End() {
			// A manager that was never initialized returns here without calling OnEnd or
			// ClearInstance.
			if(!_hasManagerBeenStarted) {
				return;
			}
			_hasEndBeenRequested=true;
			await OnEnd();
			//If the manager is individually ended, it's possible that there are still processes running that rely on that manager.
			//In order to avoid calling ClearInstance() during those running processes, we need to wait for them to end.
			List<Task> listTasksToWaitOn;
			// The list is copied under the lock so other threads can change it while this code
			// waits. Tasks added after this copy is taken are not awaited.
			lock(_lockListTasks) {
				listTasksToWaitOn=new List<Task>(_listTasksToWaitOn);
			}
			await TaskEx.WhenAll(listTasksToWaitOn);

			lock(_lockListRunningManagers) {
				_listRunningManager.Remove(this);
			}
			ClearInstance();
		}

		protected virtual async Task OnInit() { }
		protected virtual async Task OnPause() { }
		protected virtual async Task OnResume() { }
		protected virtual async Task OnEnd() { }

		protected void ManagerFireAndForget(Func<Task> funcTask,bool doBlockManagerEndUntilComplete=true) {
			ManagerFireAndForget(funcTask.Invoke(),doBlockManagerEndUntilComplete);
		}

		/// <summary>
		/// The task is already running when it is passed in. When tracked, it is removed in the
		/// finally block even if it faults.
		/// </summary>
		protected void ManagerFireAndForget(Task task,bool doBlockManagerEndUntilComplete=true) {
			TaskEx.FireAndForget(async () => {
				try {
					if(doBlockManagerEndUntilComplete) {
						lock(_lockListTasks) {
							_listTasksToWaitOn.Add(task);
						}
					}
					await task;
				} finally {
					if(doBlockManagerEndUntilComplete) {
						lock(_lockListTasks) {
							_listTasksToWaitOn.Remove(task);
						}
					}
				}
			});
		}

		public static async Task PauseAllManagers() {
			List<ManagerAbs> listManagersToPause;
			lock(_lockListRunningManagers) {
				listManagersToPause=new List<ManagerAbs>(_listRunningManager);
			}
			foreach(ManagerAbs manager in listManagersToPause) {
				await manager.Pause();
			}
		}

		public static async Task ResumeAllManagers() {
			List<ManagerAbs> listManagersToPause;
			lock(_lockListRunningManagers) {
				listManagersToPause=new List<ManagerAbs>(_listRunningManager);
			}
			foreach(ManagerAbs manager in listManagersToPause) {
				await manager.Resume();
			}
		}

		/// <summary>
		/// The named managers are ended first, in order: the signal processors, then the push,
		/// connection and SMS managers in parallel, then the caches. Any managers still registered
		/// are ended one at a time.
		/// </summary>
		public static async Task EndAllManagers() {
			//These guys might have open connections to the server.
			await SignalProcessorAbs<ELVOVELSignalProcessor,ELVOVELCacheManager>.Inst.End();
			await SignalProcessorAbs<eClipSignalProcessor,eClipCacheManager>.Inst.End();
			await TaskEx.WhenAll(PushProcessor.Inst.End(),ConnectionManager.Inst.End(),SmsManager.Inst.End());

			//These managers don't have open connections to the server.
			await ELVOVELCacheManager.Inst.End();
			await eClipCacheManager.Inst.End();

			List<ManagerAbs> listManagerToEnd;
			lock(_lockListRunningManagers) {
				listManagerToEnd=new List<ManagerAbs>(_listRunningManager);
			}
			foreach(ManagerAbs manager in listManagerToEnd) {
				await manager.End();
			}
		}
	}
}
