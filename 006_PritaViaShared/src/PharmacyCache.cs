/*
 * Caches pharmacies that arrive through the Pharmacies signal, keyed by PharmacyNum, using the
 * CacheSignalX sync logic.
 */
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
    ///<summary>Do not instantiate.  Use PharmacyCache.Inst</summary>
    public class PharmacyCache : CacheSignalX<PharmacyX>
    {
        protected override SignalType _signalType => SignalType.Pharmacies;
        protected override long GetPrimaryKey(PharmacyX xamModel) => xamModel.PharmacyNum;
    }
}
