namespace RenneRen {
	///<summary>A claim procedure of a procedure being edited (ProcedureEditX.ListClaimProcs). No caller reads its fields.</summary>
	public class ClaimProcX : XamModel {
	}
}
