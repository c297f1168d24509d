/*
 * Keeps AppointmentTypeX records in the signal-synced cache, keyed by AppointmentTypeNum; Init
 * takes the AppointmentType entry from the signal list.
 */
using RenneRen;
using WeldaNex.WebTypes;
using WeldaNex.WebTypes.Shared.Xam.MobileEnums;
using WeldaNex.WebTypes.Shared.Xam;
using PritaVia.Base;

namespace PritaVia.Shared
{
	public class AppointmentTypeCache : CacheSignalX<AppointmentTypeX>
	{
		protected override SignalType _signalType=>SignalType.AppointmentType;

		protected override long GetPrimaryKey(AppointmentTypeX xamModel)
		{
			return xamModel.AppointmentTypeNum;
		}
	}
}
