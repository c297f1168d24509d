/*
 * Keeps PharmacyX models synced from Pharmacy signals, keyed by PharmacyNum when the base cache
 * fills or syncs.
 */
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
	//Test case (CacheSignalXTests.Signal_Pharmacy).
	public class PharmacyCache : CacheSignalX<PharmacyX>
	{
		protected override SignalType _signalType => SignalType.Pharmacy;

		protected override long GetPrimaryKey(PharmacyX xamModel)
		{
			return xamModel.PharmacyNum;
		}
	}
}
