using System;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Managers.Common;
namespace PritaVia.Shared.eClipboard.Patient
{
    public class eClipSignalProcessor : SignalProcessorAbs<eClipSignalProcessor, eClipCacheManager>
    {
        public override async Task<RenneRen.MobileCacheResultX> GetRequestResult()
        {
            return await Injection.ResolveCache<ISignalProcessing>().GetSignals
            (
                new RenneRen.SignalRequestX()
                {
                    ListSignalTypes = CacheManagerAbs<eClipCacheManager>.Inst.GetLastSignalTimes(),
                    ListClinicNums = null,
                    UserNum = 0,
                    DateViewingStart = DateTime.MinValue,
                    DateViewingEnd = DateTime.MinValue
                });
        }

        public override async Task GetSignalDelay(DateTime dtSignalStart,
            System.Threading.CancellationTokenSource cancellationToken)
        {
            //If we find ourselves having to make a signal request, it's
            //possible that the app has gone dormant or there is a lot happening
            //on the server. We covered the case of going dormant prior to this.
            var millisSinceSignalAttempt = (DateTime.Now - dtSignalStart).TotalSeconds;

            //Delay 30 seconds before making the next request, if the token isn't cancelled.
            await Task.Delay(TimeSpan.FromSeconds(30), cancellationToken.Token);
        }

        public override async Task ResetAppState()
        {
            // The app navigates home before the soft reset runs.
            NavigationManager.Inst.GoToHomePage(false);
            await MasterVM.SoftResetApplication();
        }

        public override eClipCacheManager GetCacheManager()
        {
            return CacheManagerAbs<eClipCacheManager>.Inst;
        }

        public override bool IsTooDormant(DateTime lastSignalProcessingAttempt)
        {
            // A gap of exactly one hour already counts as too dormant. For example, an attempt at
            // 9:00 counts as too dormant from 10:00 onward.
            return lastSignalProcessingAttempt.AddHours(1) <= DateTime.Now;
        }
    }
}
