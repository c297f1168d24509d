/*
 * Caches operatories from the Operatories signal, keyed by OperatoryNum. GetOperatories returns
 * only non-hidden ones unless includeHidden is true.
 */
using PritaVia.Base;
using RenneRen;
using System.Collections.Generic;

namespace PritaVia.Shared
{
    ///<summary>Do not instantiate.  Use OperatoryCache.Inst</summary>
    public class OperatoryCache : CacheSignalX<OperatoryX>
    {
        protected override SignalType _signalType => SignalType.Operatories;
        protected override long GetPrimaryKey(OperatoryX xamModel) => xamModel.OperatoryNum;

        public List<OperatoryX> GetOperatories(bool includeHidden = false)
        {
            // When includeHidden is true, the filter is true for every item.
            return GetWhere(x => !x.IsHidden | includeHidden);
        }
    }
}
