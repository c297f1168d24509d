/*
 * Base class for long-lived managers, with an Init, Pause, Resume and End lifecycle and a static
 * registry of started instances. Init adds the instance on its first call and runs OnInit. End
 * runs OnEnd, awaits the background tasks tracked through ManagerFireAndForget, removes the
 * instance and then calls ClearInstance. The static methods pause, resume or end the registered
 * managers, and calling Init after End throws.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Managers.Common;

namespace PritaVia.Shared
{
	public abstract class ManagerAbs
	{
		/// <summary>
		/// Tasks that End must await before it finishes; always accessed under _lockListTasks.
		/// </summary>
		private List<Task>	_listTasksToWaitOn		=	new List<Task>();

		private object		_lockListTasks			=	new object();

		protected ManagerAbs() {}

		public abstract void ClearInstance();





		protected bool	_hasEndBeenRequested			{get; private set;}

		protected bool	_isManagerPaused				{get; private set;}	=	false;

		protected bool	_hasManagerBeenStarted			{get; private set;}=	false;

		public Task Init()
		{
			if (_hasEndBeenRequested) {
				throw new ApplicationException("Calling Init in ManagerAbs but _hasEndBeenRequested is true.");
			}

			// Registering only on the first Init means repeated Init calls add no duplicate
			// entries.
			if (!_hasManagerBeenStarted) {
				lock (_lockListRunningManagers) {
					_listRunningManager.Add(this);
				}
			}

			_hasManagerBeenStarted	=	true;

			return OnInit();
		}

		public Task Pause()		{_isManagerPaused		=	true;	return OnPause();}

		public Task Resume()	{_isManagerPaused		=	false;	return OnResume();}

		public async Task End()
		{
			// A manager that was never initialized is not in the registry, so OnEnd and
			// ClearInstance are skipped.
			if (!_hasManagerBeenStarted) {
				return;
			}

			// Set before OnEnd runs, so any later Init throws instead of registering again.
			_hasEndBeenRequested		=	true;

			await OnEnd();

			List<Task> listTasksToWaitOn;
			lock (_lockListTasks) {
				// Copying under the lock lets tasks that finish remove themselves from the live
				// list without changing the list being awaited.
				listTasksToWaitOn = new List<Task>(_listTasksToWaitOn);
			}
			await TaskEx.WhenAll(listTasksToWaitOn);

			lock (_lockListRunningManagers) {
				_listRunningManager.Remove(this);
			}

			ClearInstance();
		}

		protected virtual async Task OnInit()	{}

		protected virtual async Task OnPause()	{}

		protected virtual async Task OnResume()	{}

		protected virtual async Task OnEnd()	{}

		protected void ManagerFireAndForget(Func<Task> funcTask, bool doBlockManagerEndUntilComplete = true)
		{
			// The delegate is invoked right here, so its task has already started before it is
			// tracked.
			ManagerFireAndForget(funcTask(), doBlockManagerEndUntilComplete);
		}

		protected void ManagerFireAndForget(Task task, bool doBlockManagerEndUntilComplete = true)
		{
			// Tracking happens inside the wrapper, so End only waits for tasks whose wrapper has
			// already added them.
			TaskEx.FireAndForget(async () => {
				try {
					if (doBlockManagerEndUntilComplete) {
						lock (_lockListTasks) {
							_listTasksToWaitOn.Add(task);
						}
					}

					await task;
				}
				finally {
					// Runs on success or fault, so a finished task never stays in the wait list.
					if (doBlockManagerEndUntilComplete) {
						lock (_lockListTasks) {
							_listTasksToWaitOn.Remove(task);
						}
					}
				}
			});
		}

		private static List<ManagerAbs>	_listRunningManager			=	new List<ManagerAbs>();

		private static object			_lockListRunningManagers	=	new object();





		public static async Task PauseAllManagers()
		{
			List<ManagerAbs> listPauseManagers;

			lock (_lockListRunningManagers) {
				listPauseManagers	=	_listRunningManager;
			}

			foreach (ManagerAbs manager in listPauseManagers) {
				await manager.Pause(); 
			}
		}

		public static async Task ResumeAllManagers()
		{
			List<ManagerAbs> listResumeManagers;

			lock (_lockListRunningManagers) {
				listResumeManagers	=	_listRunningManager;
			}

			foreach (ManagerAbs manager in listResumeManagers) {
				await manager.Resume(); 
			}
		}

		public static async Task EndAllManagers()
		{
			// The signal processors end one after another, then the push, connection and SMS
			// managers end concurrently, then the cache managers, and each step is awaited before
			// the next.
			await ELVOVELSignalProcessor.Inst.End();
			await eClipSignalProcessor.Inst.End();
			await TaskEx.WhenAll(new Task[]{
				PushProcessor.Inst.End(),
				ConnectionManager.Inst.End(),
				SmsManager.Inst.End()
			});
			await ELVOVELCacheManager.Inst.End();
			await eClipCacheManager.Inst.End();
			
			List<ManagerAbs> listEndManagers;

			lock (_lockListRunningManagers) {
				listEndManagers	=	new List<ManagerAbs>(_listRunningManager);
			}

			// Managers ended above have already removed themselves from the registry, so this loop
			// reaches only the remaining ones.
			foreach (ManagerAbs manager in listEndManagers) {
				await manager.End(); 
			}
		}
	}
}
