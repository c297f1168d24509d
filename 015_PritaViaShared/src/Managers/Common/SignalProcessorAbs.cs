using CodeBase;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using PritaVia.Base;
using WeldaNex;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using ODException=PritaVia.Base.ODException;

namespace PritaVia.Shared.Managers.Common
{
	public abstract class SignalProcessorAbs<SIGNAL_PROCESSOR, CACHE_MANAGER> : ManagerAbs
		where SIGNAL_PROCESSOR : new()
		where CACHE_MANAGER : CacheManagerAbs<CACHE_MANAGER>, new()
	{
		private DateTime _lastSignalProcessingAttempt=DateTime.MinValue;

		private CancellationTokenSource _cancellationTokenDelay;

		///<summary>Always call Release when done with it.</summary>
		private SemaphoreSlim _pauseSlim;

		private List<SemaphoreSlim> _listSlimsRunOnce=new List<SemaphoreSlim>();
		private object _lockListSlims=new object();

		public static SIGNAL_PROCESSOR Inst { get; private set; }=new SIGNAL_PROCESSOR();

		public abstract Task<MobileCacheResultX> GetRequestResult();
		public abstract Task GetSignalDelay(DateTime dtSignalStart, CancellationTokenSource cancellationToken);
		public abstract Task ResetAppState();
		public abstract CACHE_MANAGER GetCacheManager();
		/// <summary>Returns true if the app has been dormant for too long - depends on the app.</summary>
		public abstract bool IsTooDormant(DateTime lastSignalProcessingAttempt);

		public override void ClearInstance()
		{
			// Replaces the shared instance so later Inst calls get a fresh processor with no state
			// from the old one.
			Inst=new SIGNAL_PROCESSOR();
		}

		protected override async Task OnInit()
		{
			_cancellationTokenDelay=new CancellationTokenSource();
			_pauseSlim=new SemaphoreSlim(1);
			_lastSignalProcessingAttempt=DateTime.Now;
			ManagerFireAndForget(Task.Run(async () =>
			{//While loop so this runs for the life of the app (until EndManager gets called).
				while(!_hasEndBeenRequested)
				{
					DateTime dtSignalStart=DateTime.Now;
					//Be able to pause these requests, which are always running.
					await _pauseSlim.WaitAsync();//wait on our SemaphoreSlim so any SIGNAL_PROCESSOR requests won't run while the app is in the background
					// The wait and immediate release act as a gate: while OnPause holds the single
					// slot, the loop blocks here, and releasing right away keeps the slot free so
					// OnPause can take it again later.
					_pauseSlim.Release();//since the  request were never started, I also have to release the SIGNAL_PROCESSOR pass.
					try
					{
						await RequestAndProcessSignals();
					}
					catch(XamException)
					{
					}
					catch(WebException)
					{
					}
					catch(Exception ex)
					{//Assume network error.
						if(ODBuild.IsDebug() && Debugger.IsAttached)
						{
							Debugger.Break();
						}
						ODException.SubmitUnhandledException(ex, false);
						//After catching the exception, we still need to rapidly request signals without delay.
					}
					finally
					{
						// Released on every outcome, including exceptions, so callers of
						// WaitForOneCycle are never left waiting on a failed pass.
						FreeWaitingTasks();
					}
					try
					{
						//Wait for remainder of secondsperpolling (minus how long it actually took).
						await GetSignalDelay(dtSignalStart, _cancellationTokenDelay);
					}
					catch(TaskCanceledException)
					{//This is OK so move on.
						if(!_hasEndBeenRequested)
						{
							// A cancelled source stays cancelled, so without a fresh one every
							// later delay would end at once and the loop would poll without pause.
							_cancellationTokenDelay=new CancellationTokenSource();
						}
					}
				}
				//End() has been called
				FreeWaitingTasks();
			}), true);
		}

		protected override async Task OnPause()
		{
			// Holding the single slot stops the polling loop at its next gate check until OnResume
			// releases it.
			_pauseSlim?.Wait();
		}

		protected override async Task OnResume()
		{
			_pauseSlim?.Release();
			//Normally, we would want to follow the same cancellation process as the SignalManager.OnResume() method.
			//However, it seems that when the app goes into the background and its SIGNAL_PROCESSOR are paused, they almost immediately do a get_tick_count and return.
			//This indicates that they are periodically checking the current clock ticks and decide whether or not they need to run a request, instead of simply waiting for the time to elapse.
			//Because of this we are going to let these SIGNAL_PROCESSOR run as scheduled so that we do not send any unnecessary requests.
		}

		protected override async Task OnEnd()
		{
			//If the PritaVia.Managers.SignalManager is currently in a delay, cancel it so shut down is quicker.
			_cancellationTokenDelay?.Cancel();
		}

		private async Task RequestAndProcessSignals()
		{
			MobileCacheResultX results=new MobileCacheResultX();
			try
			{
				// Treating a long dormant spell like a server failure sends the app through the
				// reset path below instead of applying stale changes.
				if(IsTooDormant(_lastSignalProcessingAttempt))
				{
					throw new XamException($"{nameof(RequestAndProcessSignals)} has been dormant too long.");
				}
				results=await GetRequestResult();
			}
			catch(WebException){
				return;
			}
			catch(XamException) //If HandleMobileCacheResult() fails, user may have a 2.1 client using XamServer with an outdated 2.0.74 XamServer Custom Method
			{
				await Device.InvokeOnMainThreadAsync(async () =>
				{
					ViewModelBase vm=NavigationManager.Inst.GetTopPage()?.BindingContext as ViewModelBase;
					if(vm!=null)
					{
						await vm.ShowLoadingPage("Loading...");
					}
					try {
						await ResetAppState();
					}
					catch(XamException){
						// If the reset itself fails with a XamException, the user is logged out
						// instead, and the finally block still hides the loading page.
						ManagerFireAndForget(LogoutEvents.Logout(vm, false, "User does not have access to the current clinic."), false);
					}
					finally
					{
						if(vm!=null)
						{
							await vm.HideLoadingPage();
						}
					}
				});
				return;
			}
			catch(Exception ex){
				ODException.SubmitUnhandledException(ex, false);
				return;
			}
			finally
			{
				// Updated on success and on every failure path, so the dormancy check measures
				// time since the last attempt, not the last success.
				_lastSignalProcessingAttempt=DateTime.Now;
			}
			// Changes from the previous pass are cleared before this result is applied, so only
			// this pass's changes are kept.
			GetCacheManager().ClearCacheChanges();
			GetCacheManager().LastSignalResult=results;
			bool isCacheValid=true;
			foreach(SignalX signal in results.ListSignalXs)
			{
				switch(signal.SignalType)
				{
					case SignalType.AppointmentType:
						// Stays true only if every cache syncs; one failed Sync causes a full
						// cache reload below.
						isCacheValid&=Injection.ResolveCache<AppointmentTypeCache>().Sync(signal);
						break;
					case SignalType.ApptView:
						isCacheValid&=Injection.ResolveCache<ApptViewCache>().Sync(signal);
						break;
					case SignalType.ApptViewItem:
						isCacheValid&=Injection.ResolveCache<ApptViewItemCache>().Sync(signal);
						break;
					case SignalType.Clinic:
						isCacheValid&=Injection.ResolveCache<ClinicCache>().Sync(signal);
						break;
					case SignalType.Def:
						isCacheValid&=Injection.ResolveCache<DefCache>().Sync(signal);
						break;
					case SignalType.Operatory:
						isCacheValid&=Injection.ResolveCache<OperatoryCache>().Sync(signal);
						break;
					case SignalType.Pharmacy:
						isCacheValid&=Injection.ResolveCache<PharmacyCache>().Sync(signal);
						break;
					case SignalType.Provider:
						isCacheValid&=Injection.ResolveCache<ProviderCache>().Sync(signal);
						break;
					case SignalType.SmsMessage:
						await eClipboard.Staff.SmsManager.Inst.HandleSmsSignal(signal);
						break;
				}
			}
			// A refresh is sent to open pages whenever any signal arrived, a full cache came back,
			// or a reload ran.
			bool isRebroadcastNeeded=!results.ListSignalXs.IsNullOrEmpty();
			if(results.MobileCache!=null)
			{
				// A full cache in the result is registered after the per-signal syncs.
				Injection.RegisterCaches(results.MobileCache);
				isRebroadcastNeeded=true;
			}
			if(!isCacheValid)
			{
				//We are currently directly calling this cache, but it could theoretically be done with a SignalMan handler.
				await ConnectionManager.Inst.RunUntilCompletion(async () => {
					await GetCacheManager().Init();
				});
				isRebroadcastNeeded=true;
			}
			//If checking for updates yielded a non-empty result, broadcast it to all the pages.
			if(isRebroadcastNeeded)
			{
				// Page updates run on the main thread because they touch UI-bound view models.
				await Device.InvokeOnMainThreadAsync(async () =>
				{
					await NavigationManager.Inst.BroadcastSignals(vm => {
						//Ensure that all foreign keys point to the same instance as their navigationproperty counterpart
						GetCacheManager().RepairVMForeignKeysForSignals(vm);
					});
				});
			}
		}

		private void FreeWaitingTasks()
		{
			lock(_lockListSlims)
			{
				foreach(SemaphoreSlim slim in _listSlimsRunOnce)
				{
					slim.Release();
				}
				// A new list replaces the old one so each waiter is released exactly once.
				_listSlimsRunOnce=new List<SemaphoreSlim>();
			}
		}

		///<summary>Call this method instead of RequestAndProcessSignals() directly.</summary>
		public Task WaitForOneCycle()
		{
			SemaphoreSlim slim=new SemaphoreSlim(1);
			// The slot is taken up front so the WaitAsync below blocks until FreeWaitingTasks
			// releases it after a loop pass ends.
			slim.Wait();
			lock(_lockListSlims)
			{
				_listSlimsRunOnce.Add(slim);
			}
			// Cancelling the delay makes the loop start its next pass at once; the loop then makes
			// a new token source, so the returned task completes after that full pass rather than
			// the one in progress.
			_cancellationTokenDelay?.Cancel(); //cancels the current task loop (if in a delay).  Forces it to run right away.
			return slim.WaitAsync(); //will wait here until the next while loop is done.  Then it will give control back to the caller.
		}
	}
}
