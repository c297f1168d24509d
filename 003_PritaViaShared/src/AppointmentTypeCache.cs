/*
 * Keeps appointment types in the signal-synced cache, keyed by AppointmentTypeNum, so that Init
 * and Sync can store and compare them.
 */
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
    public class AppointmentTypeCache : CacheSignalX<AppointmentTypeX>
    {
        protected override SignalType _signalType => SignalType.AppointmentType;

        protected override long GetPrimaryKey(AppointmentTypeX xamModel)
        {
            return xamModel.AppointmentTypeNum;
        }
    }
}
