/*
 * Keeps appointment types in a signal-synced cache keyed by AppointmentTypeNum.
 */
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
