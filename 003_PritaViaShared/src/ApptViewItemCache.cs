/*
 * Caches appointment view items for the ApptviewItem signal, with ApptViewItemNum as the key that
 * Init and Sync use.
 */
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
    public class ApptViewItemCache : CacheSignalX<ApptViewItemX>
    {
        protected override SignalType _signalType => SignalType.ApptviewItem;

        protected override long GetPrimaryKey(ApptViewItemX xamModel)
        {
            return xamModel.ApptViewItemNum;
        }
    }
}
