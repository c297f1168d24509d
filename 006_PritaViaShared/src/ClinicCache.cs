/*
 * Caches clinics that arrive through the Clinics signal, keyed by ClinicNum, with sync behavior
 * inherited from CacheSignalX.
 */
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
    ///<summary>Do not instantiate.  Use ClinicCache.Inst</summary>
    public class ClinicCache : CacheSignalX<ClinicX>
    {
        protected override SignalType _signalType => SignalType.Clinics;
        protected override long GetPrimaryKey(ClinicX xamModel) => xamModel.ClinicNum;
    }
}
