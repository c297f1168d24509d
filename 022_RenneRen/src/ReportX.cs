using System.Collections.Generic;
using System.Data;

namespace RenneRen {
	/// <summary>
	/// Extends the request, so a result keeps the user, clinic, type and params next to its tables.
	/// </summary>
	public class ReportX : ReportRequestX {
		public DataSet DataSet { get; set; }
		///<summary>Key = DataTable.TableName, Value = must be all dynamically created ReportColumn</summary>
		public Dictionary<string, List<ReportColumn>> DictTableColumns { get; set; }
	}
}
