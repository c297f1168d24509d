/*
 * Keeps appointment views in a signal-synced cache keyed by ApptViewNum.
 */
using RenneRen;

namespace PritaVia.Shared
{
	public class ApptViewCache : CacheSignalX<ApptViewX>
	{
		protected override SignalType _signalType => SignalType.XamarinApptViewsChanged;

		protected override long GetPrimaryKey(ApptViewX xamModel)
		{
			return xamModel.ApptViewNum;
		}
		
	}
}
