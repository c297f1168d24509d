/*
 * Keeps pharmacies in a signal-synced cache keyed by PharmacyNum.
 */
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
