/*
 * Groups treatment plan rows under one priority and derives the group's color and summary label
 * from its summary and total rows.
 */
using RenneRen;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PritaVia.Base;


namespace PritaVia.Shared.Pages.Staff {

	public partial class TreatPlanProrityGroup {
		
		public string Priority { get; set; }

		public Color GroupColor { get; set; }

		public string PrioritySummary { get; set; }

		public TreatPlanProrityGroup(string priority, List<TpRowX> listTpRowX) {
			Priority = priority.IsNullOrEmpty() ? "None" : priority;
			// Total rows pass this filter and stay in the list; only summary rows are dropped.
			ListTpRows = listTpRowX.FindAll(x => x.RowType != TpRowTypeX.Summary);
			// An empty list falls back to black.
			GroupColor = listTpRowX.FirstOrDefault()?.ColorText ?? Color.Black;
			TpRowX header = listTpRowX.FirstOrDefault(x => x.RowType == TpRowTypeX.Summary);
			if (header != null){
				// The "c" format renders Pat as currency, e.g. "1 - $150.00" under en-US.
				PrioritySummary = Priority+" - "+ header.Pat.ToString("c");
			}
			else {
				PrioritySummary = Priority;
			}
			TpRowX total = listTpRowX.FirstOrDefault(x=>x.RowType== TpRowTypeX.Total);
			// With a total row present, a count of at most one means the group holds nothing but
			// its total row, so it is labeled "Total".
			if (total!=null && ListTpRows.Count<=1) {
				PrioritySummary = "Total";
			}
		}

	}
}
