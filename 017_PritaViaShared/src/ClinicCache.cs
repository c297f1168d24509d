/*
 * Keeps ClinicX records in the signal-synced cache keyed by ClinicNum; Init picks the Clinic entry
 * from the signal list.
 */
using RenneRen;
using WeldaNex.WebTypes;
using WeldaNex.WebTypes.Shared.Xam.MobileEnums;
using WeldaNex.WebTypes.Shared.Xam;
using PritaVia.Base;

namespace PritaVia.Shared
{
	public class ClinicCache : CacheSignalX<ClinicX>
	{
		protected override SignalType _signalType=>SignalType.Clinic;

		protected override long GetPrimaryKey(ClinicX xamModel)
		{
			return xamModel.ClinicNum;
		}
	}
}
