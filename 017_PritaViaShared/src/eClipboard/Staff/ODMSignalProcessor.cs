/*
 * Supplies the app-specific parts of the base signal processor: the signal request, the wait
 * between polls, the idle limit and how to reset the app. Each request asks for the tracked signal
 * types, for the current clinic and user, over the single day the appointments view shows.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.Managers.Common;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
	public class ODMSignalProcessor : SignalProcessorAbs<ODMSignalProcessor, ODMCacheManager> {
		public override async Task<MobileCacheResultX> GetRequestResult() => await Injection.Resolve<ISignalProcessing>().GetSignals(new SignalRequestX {
																																			ListSignalTypes = ODMCacheManager.Inst.GetLastSignalTimes(),
																																			ListClinicNums = new List<long> {PreferenceXamCache.Inst.ClinicNum},
																																			UserNum = PreferenceXamCache.Inst.CurUserNum,
																																			DateViewingStart = AppointmentsVM.Inst.DateCur.Date,
																																			DateViewingEnd = AppointmentsVM.Inst.DateCur.Date
                                                                                                                                      });

		public override async Task GetSignalDelay(DateTime dtSignalStart, CancellationTokenSource cancellationToken) {
			var totalSeconds = (DateTime.Now - dtSignalStart).TotalSeconds;
			// Waits out the rest of the configured interval, with a one-second floor: with an
			// interval of 10 s, 3.4 s of elapsed work leaves a 6.6 s wait, and 12 s leaves a 1 s
			// wait. Cancelling the token ends the wait with a TaskCanceledException.
			await Task.Delay(TimeSpan.FromSeconds(Math.Max(Injection.ResolveCache<MobileCacheX>().SignalIntervalSeconds - totalSeconds, 1)), cancellationToken.Token);
		}

		public override async Task ResetAppState() {
			await MWLoginVM.SoftResetApplication();
			NavigationManager.Inst.MainPage = new MWMasterPage();
			NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Appts);
		}

		public override ODMCacheManager GetCacheManager() => ODMCacheManager.Inst;

		/// <summary>
		/// True once the restart hours have passed since the last attempt, counting the boundary:
		/// with 4 hours, an attempt at 08:00 counts as dormant from 12:00 on.
		/// </summary>
		public override bool IsTooDormant(DateTime lastSignalProcessingAttempt) =>
			lastSignalProcessingAttempt.AddHours(Injection.ResolveCache<MobileCacheX>().SignalRestartHours) <= DateTime.Now;
	}
}
