/*
 * Caches operatories keyed by OperatoryNum and lists them, leaving out hidden ones by default.
 */
using RenneRen;
using System.Collections.Generic;

namespace PritaVia.Shared
{
	public class OperatoryCache : CacheSignalX<OperatoryX>
	{
		protected override SignalType _signalType => SignalType.Operatory;

		protected override long GetPrimaryKey(OperatoryX xamModel)
		{
			return xamModel.OperatoryNum;
		}

		public List<OperatoryX> GetOperatories(bool includeHidden=false)
		{
			// With includeHidden true every operatory passes the filter.
			return GetWhere(x=> ((x.IsHidden == false) | includeHidden));
		}
	}
}
