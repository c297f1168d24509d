/*
 * Caches pharmacies for the Pharmacy signal, keyed by PharmacyNum, which Sync uses to add, replace
 * or remove entries.
 */
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
    public class PharmacyCache : CacheSignalX<PharmacyX>
    {
        protected override SignalType _signalType => SignalType.Pharmacy;

        protected override long GetPrimaryKey(PharmacyX xamModel)
        {
            return xamModel.PharmacyNum;
        }
    }
}
