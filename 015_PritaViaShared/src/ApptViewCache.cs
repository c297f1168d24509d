/*
 * Keeps ApptViewX models synced from ApptView signals, keyed by ApptViewNum when the base cache
 * fills or syncs.
 */
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
	//Test case (CacheSignalXTests.Signal_ApptView).
	public class ApptViewCache : CacheSignalX<ApptViewX>
	{
		protected override SignalType _signalType => SignalType.ApptView;

		protected override long GetPrimaryKey(ApptViewX xamModel)
		{
			return xamModel.ApptViewNum;
		}
	}
}
