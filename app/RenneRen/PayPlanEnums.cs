namespace RenneRen {
	///<summary>What a PayPlanLinkX links to (its FKey's table).</summary>
	public enum PayPlanLinkTypeX {
		None,
		Adjustment,
		Procedure,
	}

	///<summary>How often a payment plan charges. The edit page casts its picker index back to this enum, so the values run 0, 1, 2 in this order.</summary>
	public enum PayPlanFrequencyX {
		Weekly,
		Biweekly,
		Monthly,
		EveryOtherMonth,
		Quarterly,
	}

	///<summary>Which procedures a dynamic payment plan charges: completed ones only, or treatment-planned ones too.</summary>
	public enum DynamicPayPlanTPOptionsX {
		None,
		CompletedProcedures,
		TPPlusProcCompleted,
	}
}
