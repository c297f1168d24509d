/*
 * Keeps clinics in a signal-synced cache keyed by ClinicNum.
 */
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
