/*
 * Keeps appointment view items in a signal-synced cache keyed by ApptViewItemNum.
 */
using RenneRen;

namespace PritaVia.Shared
{
	public class ApptViewItemCache : CacheSignalX<ApptViewItemX>
	{
		protected override SignalType _signalType => SignalType.ApptViewItems;

		protected override long GetPrimaryKey(ApptViewItemX xamModel)
		{
			return xamModel.ApptViewItemNum;
		}
		
	}
}
