using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.Managers.Common;
using RenneRen;
using Xamarin.Forms;
using eClip = PritaVia.Shared.eClipboard.Common;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class ELVOVELSignalProcessor : SignalProcessorAbs<ELVOVELSignalProcessor, ELVOVELCacheManager>
	{
		/// <summary>
		/// The appointment view is limited to the single day being shown, so the start and end
		/// dates are the same.
		/// </summary>
		public override async Task<MobileCacheResultX> GetRequestResult() {
			return await Injection.Resolve<ISignalProcessing>()
				.GetSignals(new SignalRequestX()
				{
					ListSignalTypes = ELVOVELCacheManager.Inst.GetLastSignalTimes(),
					ListClinicNums = new List<long>() { eClip.PreferenceXamCache.Inst.ClinicNum },
					UserNum = eClip.PreferenceXamCache.Inst.CurUserNum,
					DateViewingStart = AppointmentsVM.Inst.DateCur.Date,
					DateViewingEnd = AppointmentsVM.Inst.DateCur.Date
				});
		}

		//We need to adjust the time taken between iterations based on the last bound signal time
		public override async Task GetSignalDelay(DateTime dtSignalStart, CancellationTokenSource cancellationToken) {
			// The time already spent on this cycle is subtracted, so cycles start about
			// SignalIntervalSeconds apart. For example, interval 10 s with 3 s spent gives a 7 s
			// wait. The wait is never less than 1 s.
			double secondsDormant = (DateTime.Now - dtSignalStart).TotalSeconds;
			// Cancelling the token ends the wait early with an OperationCanceledException.
			await Task.Delay(TimeSpan.FromSeconds(
				Math.Max(Injection.ResolveCache<MobileCacheX>().SignalIntervalSeconds - secondsDormant, 1)), cancellationToken.Token);
		}

		public override async Task ResetAppState() {
			// After the soft reset the main page is rebuilt and opens on the appointments tab.
			await MWLoginVM.SoftResetApplication();
			NavigationManager.Inst.MainPage = new MWMasterPage();
			NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Appts);
		}

		public override ELVOVELCacheManager GetCacheManager() {
			return ELVOVELCacheManager.Inst;
		}

		//This is returning true if the creation date was ever, as close will be Jan 1 on the first check in.
		public override bool IsTooDormant(DateTime lastSignalProcessingAttempt) {
			// True once SignalRestartHours have passed since the last attempt. An unset attempt
			// time, such as DateTime.MinValue, always counts as too dormant.
			return lastSignalProcessingAttempt.AddHours(Injection.ResolveCache<MobileCacheX>().SignalRestartHours) <= DateTime.Now;
		}
	}
}
