namespace RenneRen {
	//The report options whose keys the demo reports' parameters give (ReportDataDemo); no part holds them. Where the other option of a pair
	//is given as key 0, the named one is 1 so that the two keys differ; a pair named in full takes 0 and 1 in the order listed.

	///<summary>Which appointment date a report of appointments filters on.</summary>
	public enum CreatedDateType {
		AptDate,
		AptDateCreated,
	}

	///<summary>Claims each on its own row (Individual), else grouped by carrier (0).</summary>
	public enum ClaimsViewType {
		Individual=1,
	}

	///<summary>Gross production (Production), else net (0).</summary>
	public enum ProductionType {
		Production=1,
	}

	///<summary>The first time a plan was presented (First), else the last (0).</summary>
	public enum TreatPresenter {
		First=1,
	}

	///<summary>The presenter of a completed procedure (Presenter), else the user who entered it (0).</summary>
	public enum CapCompleteProvType {
		Presenter=1,
	}

	///<summary>The detailed report (Detailed), else totals (0).</summary>
	public enum EnumStatus {
		Detailed=1,
	}

	///<summary>A drug report by patient or by drug.</summary>
	public enum DrugReportingType {
		EnumPat,
		EnumDrug,
	}
}
