/*
 * Keeps AppointmentTypeX models synced from AppointmentType signals, keyed by each model's
 * AppointmentTypeNum for the shared signal cache logic.
 */
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
	//Test case (CacheSignalXTests.Signal_AppointmentType).
	public class AppointmentTypeCache : CacheSignalX<AppointmentTypeX>
	{
		protected override SignalType _signalType => SignalType.AppointmentType;

		protected override long GetPrimaryKey(AppointmentTypeX xamModel)
		{
			return xamModel.AppointmentTypeNum;
		}
	}
}
