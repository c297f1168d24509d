/*
 * Carries a report request's user, clinic, type and parameters, which start non-null.
 */
namespace RenneRen {
	public class ReportRequestX : XamModel {
		public long UserNum { get; set; }
		public long ClinicNum { get; set; }
		public InternalReportType InternalType { get; set; }
		public ReportXParams ReportParams { get; set; } = new ReportXParams();

	}
}
