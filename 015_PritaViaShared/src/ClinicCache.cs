/*
 * Keeps ClinicX models synced from Clinic signals, keyed by ClinicNum when the base cache fills or
 * syncs.
 */
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
	//Test case (CacheSignalXTests.Signal_Clinics).
	public class ClinicCache : CacheSignalX<ClinicX>
	{
		protected override SignalType _signalType => SignalType.Clinic;

		protected override long GetPrimaryKey(ClinicX xamModel)
		{
			return xamModel.ClinicNum;
		}
	}
}
