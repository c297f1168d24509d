using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using CodeBase;
using PritaVia.Base;
using PritaVia.Shared.MobileWeb;
using PritaVia.Shared.Checkin;
using RenneRen;

using Xamarin.Forms;
using MWLoginVM = PritaVia.Shared.eClipboard.Staff.MWLoginVM;
using AppointmentsVM = PritaVia.Shared.eClipboard.Staff.AppointmentsVM;

namespace PritaVia.Shared
{
	/// <summary>
	/// Singleton manager that polls the server for signals on a loop, syncs the caches they name,
	/// and broadcasts changes to open view models.
	/// </summary>
	public class SignalProcessor : ManagerAbs
	{
		public static SignalProcessor Inst { get; private set; } = new SignalProcessor();
		DateTime _lastSignalProcessingAttempt = DateTime.MinValue;
		private CancellationTokenSource _cancellationTokenDelay;

		private List<SemaphoreSlim> _listSlimsRunOnce = new List<SemaphoreSlim>();
		private object _lockListSlims = new object();
		private SemaphoreSlim _pauseSlim;

		public override void ClearInstance()
		{
			Inst = new SignalProcessor();
		}
		protected override async Task OnInit()
		{
			CancellationTokenSource cancellationTokenLocal = new CancellationTokenSource();
			_cancellationTokenDelay = cancellationTokenLocal;

			_pauseSlim = new SemaphoreSlim(1);
			_lastSignalProcessingAttempt = DateTime.Now;

			ManagerFireAndForget(
				Task.Run(async () =>
				{
					while (!_hasEndBeenRequested)
					{
						DateTime dtSignalStart = DateTime.Now;
						// Waiting and then releasing at once makes this a gate: while OnPause
						// holds the slim the loop blocks here, and it never keeps the slim itself.
						await _pauseSlim.WaitAsync();
						_pauseSlim.Release(); //Failsafe against JumpToPage from ContentPage leaving pageSlim permanently held by SetPage call

						try
						{
							await RequestAndProcessSignals();
						}
						catch (XamException) { } //ignore and continue
						catch (WebException) { } //ignore and continue
						catch (Exception ex)
						{
							if (ODBuild.IsDebug() && Debugger.IsAttached)
							{ Debugger.Break(); }

							ODException.SubmitUnhandledException(ex, false);
						}
						finally
						{
							// Runs after every attempt, even a failed one, so callers of
							// WaitForOneCycle are never left waiting on a cycle that threw.
							FreeWaitingTasks();
						}

						try
						{
							double secondsSinceSignalStart = (DateTime.Now - dtSignalStart).TotalSeconds;
							int lowerBoundWaitSeconds = 1;
							// Counts the time spent processing against the interval, with a floor
							// of one second; e.g. with a 10 second interval and a 3 second request
							// it waits 7, and a 12 second request still waits 1.
							double secondsToWait = Math.Max(CacheManager.Inst.MobileCacheX.SignalIntervalSeconds - secondsSinceSignalStart,
								lowerBoundWaitSeconds);
							await Task.Delay(TimeSpan.FromSeconds(secondsToWait), cancellationTokenLocal.Token);
						}
						catch (TaskCanceledException)
						{
							// Cancelling the delay is also how WaitForOneCycle forces an early
							// run, so the loop replaces the spent token and keeps going unless an
							// end was asked for.
							if (!_hasEndBeenRequested)
							{
								cancellationTokenLocal = new CancellationTokenSource();
								_cancellationTokenDelay = cancellationTokenLocal;
							}
						}
					} //while

					// Frees any waiters that were added after the last cycle so they do not hang
					// once the loop stops.
					FreeWaitingTasks();
				}), true);
		}

		protected override async Task OnPause()
		{
			// Holds the gate slim, so the loop stops at its next WaitAsync until OnResume releases
			// it.
			_pauseSlim?.Wait();
		}

		protected override async Task OnResume()
		{
			_pauseSlim?.Release();
		}

		protected override async Task OnEnd()
		{
			_cancellationTokenDelay?.Cancel();
		}

		private async Task RequestAndProcessSignals()
		{
			//after the configured number of hours logout/end the signalprocessing and completely reset the application.
			//if this is happening, then there are connection issues or dlls which need to be reloaded. (we've experienced both errors live)
			double tooLongDormantHours = CacheManager.Inst.MobileCacheX.SignalRestartHours;

			MobileCacheResultX results = new MobileCacheResultX();
			try
			{
				// Any gap since the last attempt that is longer than SignalRestartHours goes down
				// the XamException path below, which soft resets the app.
				if (_lastSignalProcessingAttempt.AddHours(tooLongDormantHours) <= DateTime.Now)
				{
					throw new XamException("RequestAndProcessSignals has been dormant too long.");
				}

				SignalRequestX signalRequest = new SignalRequestX
				{
					ListSignalTypes = CacheManager.Inst.GetLastSignalTimes(),
					ListClinicNums = new List<long> { PreferenceXamCache.Inst.ClinicNum },
					UserNum = PreferenceXamCache.Inst.CurUserNum,

					DateViewingStart = AppointmentsVM.Inst.DateCur.Date,
					DateViewingEnd = AppointmentsVM.Inst.DateCur.Date,
				};
				results = await Injection.Resolve<ISignalProcessing>().GetSignals(signalRequest);
			}
			catch (WebException) // We do NOT want this to know of the error, so it can try again later.
			{
				// A network error leaves the caches untouched; the next cycle simply tries again.
				return;
			}
			catch (XamException)
			{
				//usually from token expiration or DB redownload
				await Device.InvokeOnMainThreadAsync(async () =>
				{
					ViewModelBase topPage = NavigationManager.Inst.GetTopPage()?.BindingContext as ViewModelBase;
					if (topPage != null)
						await topPage.ShowLoadingPage("Loading...");

					try
					{
						await MWLoginVM.SoftResetApplication();

						NavigationManager.Inst.MainPage = new MWMasterPage();
						NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Appointments);
					}
					catch (XamException)
					{
						//if the user no longer has the permission to view the clinic that they are logged into, log them out.
						string popupMessage = "User does not have access to the current clinic.";
						// Logout is started without being awaited so the main-thread handler can
						// still hide the loading page in the finally block.
						ManagerFireAndForget(
							LogoutEvents.Logout(topPage, false, popupMessage), false);
					}
					finally
					{
						if (topPage != null)
							await topPage.HideLoadingPage();
					}
				});

				return;
			}
			catch (Exception ex) // Logical error, report it.
			{
				ODException.SubmitUnhandledException(ex, false);
				return; // Not sure what happened, cannot continue
			}
			finally
			{
				// Runs on every exit, failures included, so the dormant check measures time since
				// the last attempt and not since the last success.
				_lastSignalProcessingAttempt = DateTime.Now;
			}

			CacheManager.Inst.ClearCacheChanges(); //specific this caches pull db signals (ex: RefreshAptDate doesn't make DB changes)
			CacheManager.Inst.LastSignalResult = results;

			// Starts true and is ANDed with each cache Sync, so one failed sync forces a full
			// cache reload below.
			bool isCacheValid = true;
			foreach (SignalX signal in results.ListSignalXs)
			{
				switch (signal.SignalType)
				{
					case SignalType.AppointmentType: isCacheValid &= CacheManager.Inst.AppointmentTypeCache.Sync(signal); break;
					case SignalType.Clinics: isCacheValid &= CacheManager.Inst.ClinicCache.Sync(signal); break;
					case SignalType.Defs: isCacheValid &= CacheManager.Inst.DefCache.Sync(signal); break;
					case SignalType.Operatories: isCacheValid &= CacheManager.Inst.OperatoryCache.Sync(signal); break;
					case SignalType.Pharmacies: isCacheValid &= CacheManager.Inst.PharmacyCache.Sync(signal); break;
					case SignalType.Providers: isCacheValid &= CacheManager.Inst.ProvCache.Sync(signal); break;
					case SignalType.Sms: await SmsManager.Inst.HandleSmsSignal(signal); break;
					case SignalType.Invalid: break;
				}
			}

			// Any returned signal counts as a change, Sms and Invalid included, so view models are
			// told even when no cache Sync ran.
			bool anyStandardSignalsFound = !results.ListSignalXs.IsNullOrEmpty();

			if (results.MobileCache != null) //base signal mob cache found
			{
				CacheManager.Inst.MobileCacheX = results.MobileCache;
				anyStandardSignalsFound = true;
			}

			if (!isCacheValid)
			{
				await ConnectionManager.Inst.RunUntilCompletion(async () =>
				{
					await CacheManager.Inst.Init();
				});
				anyStandardSignalsFound = true;
			}

			if (anyStandardSignalsFound) //at least 1 cache was updated
			{
				await Device.InvokeOnMainThreadAsync(async () =>
				{
					await NavigationManager.Inst.BroadcastSignals((vm) =>
					{
						CacheManager.Inst.RepairVMForeignKeysForSignals(vm);
					});
				});
			}
		}

		/// <summary>
		/// Releases every one-cycle waiter and swaps in a new list under the lock, so a slim added
		/// while this runs lands in the next cycle.
		/// </summary>
		private void FreeWaitingTasks()
		{
			lock (_lockListSlims)
			{
				//release all wait for one cycle tasks
				foreach (SemaphoreSlim slim in _listSlimsRunOnce)
				{
					slim.Release();
				}
				_listSlimsRunOnce = new List<SemaphoreSlim>();
			}
		}

		public Task WaitForOneCycle()
		{
			// Created with its one slot already taken, so the WaitAsync returned below completes
			// only when FreeWaitingTasks releases it.
			SemaphoreSlim newSlim = new SemaphoreSlim(1);
			newSlim.Wait();
			lock (_lockListSlims)
			{
				_listSlimsRunOnce.Add(newSlim);
			}

			// The slim is added before the delay is cancelled; in the other order the forced cycle
			// could finish before this waiter was in the list.
			_cancellationTokenDelay?.Cancel(); //force the signal loop to run now, instead of waitng for the remaining timer seconds
			return newSlim.WaitAsync(); //waits for processsignals to call Release, and then frees it here.
		}

	}
}
