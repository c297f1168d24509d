/*
 * Keeps ApptViewItemX records in the signal-synced cache keyed by ApptViewItemNum; Init picks the
 * ApptViewItem entry from the signal list.
 */
using RenneRen;
using WeldaNex.WebTypes;
using WeldaNex.WebTypes.Shared.Xam.MobileEnums;
using WeldaNex.WebTypes.Shared.Xam;
using PritaVia.Base;

namespace PritaVia.Shared
{
	public class ApptViewItemCache : CacheSignalX<ApptViewItemX>
	{
		protected override SignalType _signalType=>SignalType.ApptViewItem;

		protected override long GetPrimaryKey(ApptViewItemX xamModel)
		{
			return xamModel.ApptViewItemNum;
		}
	}
}
