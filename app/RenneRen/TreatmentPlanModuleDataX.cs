using System.Collections.Generic;
using System.Drawing;

namespace RenneRen {
	///<summary>What the treatment plan pages load for a patient from the server: the plans and the selected one, its rows, the procedures attached to it and the ones that can be, and the priorities to choose from.</summary>
	public class TreatmentPlanModuleDataX : XamModel {
		public List<TreatmentPlanX> ListTreatPlans { get; set; } = new List<TreatmentPlanX>();
		public TreatmentPlanX TreatPlanXSelected { get; set; }
		///<summary>The rows that the selected plan shows.</summary>
		public List<TpRowX> ListTPRowX { get; set; } = new List<TpRowX>();
		public List<ProcTPX> ListProcTps { get; set; } = new List<ProcTPX>();
		///<summary>The patient's procedures.</summary>
		public List<ProcedureX> ListProcedures { get; set; } = new List<ProcedureX>();
		///<summary>The treatment planned procedures that the active plan can hold.</summary>
		public List<ProcedureX> ListActiveProcForTP { get; set; } = new List<ProcedureX>();
		public List<TreatPlanAttachX> ListActiveTreatPlanAttaches { get; set; } = new List<TreatPlanAttachX>();
		///<summary>The treatment priority definitions.</summary>
		public List<DefX> ListAvailablePriority { get; set; } = new List<DefX>();
		///<summary>The user who makes changes.</summary>
		public long SecUserNum { get; set; }
		///<summary>Set when the selected plan is being made the active one, so that the server makes it so when the module is saved.</summary>
		public bool IsMarkingActive { get; set; }
		///<summary>The plans' note, which a new plan starts with.</summary>
		public string Note { get; set; }
	}

	///<summary>A procedure attached to a treatment plan, with its priority (FK to definition.DefNum, 0 for none).</summary>
	public class TreatPlanAttachX : XamModel {
		public long TreatPlanAttachNum { get; set; }
		public long TreatPlanNum { get; set; }
		public long ProcNum { get; set; }
		public long Priority { get; set; }
	}

	///<summary>A procedure as a saved treatment plan holds it.</summary>
	public class ProcTPX : XamModel {
	}

	///<summary>What a row of a treatment plan shows: a procedure, a subtotal or total, or a priority's summary.</summary>
	public enum TpRowTypeX {
		DataRow,
		SubTotal,
		Total,
		Summary,
		//The same kinds under the names that the rows view's template selector, the plan summary and the test mock read: the demo's
		//procedure, subtotal and total rows must pick the procedure and total cards, and a priority with a procedure (a row with codes) shows.
		Codes=DataRow,
		Detail=DataRow,
		TpRowProc=DataRow,
		TpRowSubTotal=SubTotal,
		TpRowTotal=Total,
	}

	///<summary>One row of a treatment plan, grouped by Priority on the page.</summary>
	public class TpRowX : XamModel {
		public TpRowTypeX RowType { get; set; }
		public string Priority { get; set; }
		public string Tth { get; set; }
		public string Surf { get; set; }
		public string Code { get; set; }
		public string Description { get; set; }
		public decimal Fee { get; set; }
		public decimal PriIns { get; set; }
		public decimal SecIns { get; set; }
		public decimal Discount { get; set; }
		public decimal Pat { get; set; }
		public Color ColorText { get; set; }
		public string FeeDisplayStr => Fee.ToString("c");
		public string PriInsDisplayStr => PriIns.ToString("c");
		public string SecInsDisplayStr => SecIns.ToString("c");
		public string DiscountDisplayStr => Discount.ToString("c");
		public string PatDisplayStr => Pat.ToString("c");
	}
}
