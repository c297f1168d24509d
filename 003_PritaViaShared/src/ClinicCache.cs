/*
 * Caches clinics for the Clinic signal, keyed by ClinicNum, so that Sync can add, replace or
 * remove them.
 */
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
    public class ClinicCache : CacheSignalX<ClinicX>
    {
        protected override SignalType _signalType => SignalType.Clinic;

        protected override long GetPrimaryKey(ClinicX xamModel)
        {
            return xamModel.ClinicNum;
        }
    }
}
