/*
 * Lists patient menu entries; each Description attribute holds its readable title, so UiViewer
 * reads as "DEV UI" rather than its member name.
 */
using System.ComponentModel;

namespace PritaVia.Shared.eClipboard.Patient {
	public enum MenuItemTitle {
		[Description("Treatment Plans")]
		TreatmentPlans,
		[Description("Check-in")]
		CheckIn,
		[Description("About")]
		About,
		[Description("Logout")]
		Logout,
		[Description("Patient Payment")]
		PatientPayment,
		[Description("Payment Plans")]
		PaymentPlans,
		[Description("DEV UI")]
		UiViewer,
		[Description("Troubleshoot")]
		Troubleshoot,
	}
}
