/*
 * Keeps ApptViewX records in the signal-synced cache keyed by ApptViewNum; Init picks the ApptView
 * entry from the signal list.
 */
using RenneRen;
using WeldaNex.WebTypes;
using WeldaNex.WebTypes.Shared.Xam.MobileEnums;
using WeldaNex.WebTypes.Shared.Xam;
using PritaVia.Base;

namespace PritaVia.Shared
{
	public class ApptViewCache : CacheSignalX<ApptViewX>
	{
		protected override SignalType _signalType=>SignalType.ApptView;

		protected override long GetPrimaryKey(ApptViewX xamModel)
		{
			return xamModel.ApptViewNum;
		}
	}
}
