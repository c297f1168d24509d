namespace RenneRen {
	///<summary>The state of a treatment plan: the patient's one Active plan, Inactive ones, and Saved (archived, signed) copies.</summary>
	public enum TreatPlanStatusX {
		Saved,
		Active,
		Inactive,
	}

	///<summary>Whose view a treatment plan is made from.</summary>
	public enum TreatPlanTypeX {
		Insurance,
		TreatmentPlanner,
	}
}
