/*
 * Polls for eClipboard signals. Each request asks for changes since the last signal times kept by
 * the eClipCacheManager instance, with no clinic filter, user 0 and no viewing range. Between
 * polls it waits 30 seconds, and a reset returns to the home page and soft-resets the app.
 * Processing counts as dormant one hour after the last attempt.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Managers.Common;
using RenneRen;
using System;
using System.Threading;
using System.Threading.Tasks;

using C = PritaVia.Base.Injection;

namespace PritaVia.Shared.eClipboard.Patient
{
	public class eClipSignalProcessor : SignalProcessorAbs<eClipSignalProcessor, eClipCacheManager>
	{
		public override async Task<MobileCacheResultX> GetRequestResult () {
			return await C.Resolve<ISignalProcessing> ().GetSignals (new SignalRequestX {
				ListSignalTypes = CacheManagerAbs<eClipCacheManager>.Inst.GetLastSignalTimes (),
				ListClinicNums = null,
				UserNum = 0,
				DateViewingStart = DateTime.MinValue,
				DateViewingEnd = DateTime.MinValue
			});
		}

		public override async Task GetSignalDelay (System.DateTime dtSignalStart, CancellationTokenSource cancellationToken) {
			var secondsSinceStart = (System.DateTime.Now - dtSignalStart).TotalSeconds;
			var secondsToDelay = 30;
			// The wait is 30 seconds regardless of dtSignalStart. Cancelling the token ends it
			// early by throwing TaskCanceledException.
			await Task.Delay (TimeSpan.FromSeconds (secondsToDelay), cancellationToken.Token);
		}

		public override async Task ResetAppState () {
			NavigationManager.Inst.GoToHomePage (false);
			await MasterVM.SoftResetApplication ();
		}

		public override eClipCacheManager GetCacheManager () {
			return CacheManagerAbs<eClipCacheManager>.Inst;
		}

		public override bool IsTooDormant (DateTime lastSignalProcessingAttempt) {
			// The comparison is inclusive, so a last attempt at 10:00 counts as dormant from
			// exactly 11:00.
			return lastSignalProcessingAttempt.AddHours (1) <= DateTime.Now;
		}
	}
}
