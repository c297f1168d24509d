using System.Collections.Generic;

using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
	///<summary>Test case (CacheSignalXTests.Signal_Operatory).</summary>
	public class OperatoryCache : CacheSignalX<OperatoryX>
	{
		protected override SignalType _signalType => SignalType.Operatory;

		protected override long GetPrimaryKey(OperatoryX xamModel)
		{
			return xamModel.OperatoryNum;
		}

		///<summary>Returns all operatories that are not hidden, or all operatories when includeHidden is true.</summary>
		public List<OperatoryX> GetOperatories(bool includeHidden=false)
		{
			// Uses a non-short-circuit OR; with includeHidden true every operatory matches.
			return GetWhere(x => (!x.IsHidden | includeHidden));
		}
	}
}
