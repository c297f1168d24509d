/*
 * Caches appointment types that arrive through the AppTypes signal, keyed by AppointmentTypeNum,
 * and reuses the sync logic of CacheSignalX.
 */
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
    ///<summary>Do not instantiate.  Use AppointmentTypeCache.Inst</summary>
    public class AppointmentTypeCache : CacheSignalX<AppointmentTypeX>
    {
        protected override SignalType _signalType => SignalType.AppTypes;
        protected override long GetPrimaryKey(AppointmentTypeX xamModel) => xamModel.AppointmentTypeNum;
    }
}
