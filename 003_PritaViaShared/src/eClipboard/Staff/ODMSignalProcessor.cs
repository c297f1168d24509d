/*
 * Supplies the staff-side hooks for a generic signal polling loop. It builds each request, paces
 * polls, resets the app and decides when polling is too stale. The request carries the last signal
 * times from ODMCacheManager, the preferred clinic and user, and the single day shown in the
 * appointments view. Pacing and the staleness check read the MobileCacheX that ODMCacheManager
 * registers during init, so that init must run first.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.Managers;
using PritaVia.Shared.Managers.Common;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class ODMSignalProcessor : SignalProcessorAbs<ODMSignalProcessor,ODMCacheManager>
	{
		#region Methods
		public override async Task<MobileCacheResultX> GetRequestResult()
		{
			var filter=new SignalRequestX
			{
				ListSignalTypes = ODMCacheManager.Inst.GetLastSignalTimes(),
				ListClinicNums = new List<long>() { PreferenceXamCache.Inst.ClinicNum },
				UserNum = PreferenceXamCache.Inst.CurUserNum,
				DateViewingStart = AppointmentsVM.Inst.DateCur.Date,
				DateViewingEnd = AppointmentsVM.Inst.DateCur.Date
			};
			return await Injection.Resolve<ISignalProcessing>().GetSignals(filter);
		}

		public override async Task GetSignalDelay(DateTime dtSignalStart, CancellationTokenSource cancellationToken)
		{
			//Handle case where we dont receive a signal for an extended period.  We don't want to ping the server repeatedly.
			double secondsSinceStart = (DateTime.Now - dtSignalStart).TotalSeconds;
			// For example, a 30-second interval with 12 seconds elapsed waits 18 seconds, and 45
			// seconds elapsed waits the 1-second floor.
			double secondsToDelay = Math.Max((Injection.ResolveCache<MobileCacheX>().SignalIntervalSeconds - secondsSinceStart), 1);
			// Cancelling the token ends the wait early by throwing TaskCanceledException.
			await Task.Delay(TimeSpan.FromSeconds(secondsToDelay), cancellationToken.Token);
		}

		public override async Task ResetAppState()
		{
			// After the soft reset, a fresh main page is set and the appointments tab is selected.
			await MWLoginVM.SoftResetApplication();
			NavigationManager.Inst.MainPage = new MWMasterPage();
			NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Appts);
		}

		public override ODMCacheManager GetCacheManager()
		{
			return ODMCacheManager.Inst;
		}

		public override bool IsTooDormant(DateTime lastSignalProcessingAttempt)
		{
			// With SignalRestartHours of 4 and a last attempt at 08:00, this returns true from
			// 12:00 onward.
			return lastSignalProcessingAttempt.AddHours(Injection.ResolveCache<MobileCacheX>().SignalRestartHours) <= DateTime.Now;
		}
    }
    #endregion
}
