/*
 * Caches appointment views for the Apptview signal, keyed by ApptViewNum, which Sync compares
 * against the server's keys.
 */
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
    public class ApptViewCache : CacheSignalX<ApptViewX>
    {
        protected override SignalType _signalType => SignalType.Apptview;

        protected override long GetPrimaryKey(ApptViewX xamModel)
        {
            return xamModel.ApptViewNum;
        }
    }
}
