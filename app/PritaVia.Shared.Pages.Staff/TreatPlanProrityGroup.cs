using System.Collections.Generic;
using RenneRen;

namespace PritaVia.Shared.Pages.Staff {
	public partial class TreatPlanProrityGroup {
		///<summary>The group's rows without its heading (Summary) row; the summary view lists them under the group's heading.</summary>
		public List<TpRowX> ListTpRows { get; set; }
	}
}
