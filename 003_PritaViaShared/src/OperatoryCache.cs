/*
 * Caches operatories keyed by OperatoryNum and adds a lookup that leaves out operatories flagged
 * IsHidden unless the caller asks to include them.
 */
using PritaVia.Base;
using System.Collections.Generic;
using RenneRen;

namespace PritaVia.Shared
{
    public class OperatoryCache : CacheSignalX<OperatoryX>
    {
        protected override SignalType _signalType => SignalType.Operatory;

        protected override long GetPrimaryKey(OperatoryX xamModel)
        {
            return xamModel.OperatoryNum;
        }

        public List<OperatoryX> GetOperatories(bool includeHidden = false)
        {
            return GetWhere(x => !x.IsHidden || includeHidden);
        }
    }
}
