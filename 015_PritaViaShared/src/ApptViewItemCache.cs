/*
 * Keeps ApptViewItemX models synced from ApptViewItem signals, keyed by ApptViewItemNum when the
 * base cache fills or syncs.
 */
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
	//Test case (CacheSignalXTests.Signal_ApptView).
	public class ApptViewItemCache : CacheSignalX<ApptViewItemX>
	{
		protected override SignalType _signalType => SignalType.ApptViewItem;

		protected override long GetPrimaryKey(ApptViewItemX xamModel)
		{
			return xamModel.ApptViewItemNum;
		}
	}
}
