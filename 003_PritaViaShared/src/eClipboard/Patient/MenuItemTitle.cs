/*
 * Lists the patient menu entries, each with display text from DescriptionAttribute; UiViewer shows
 * as "DEV UI".
 */
using System.ComponentModel;

namespace PritaVia.Shared.eClipboard.Patient
{
	public enum MenuItemTitle
	{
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
		[Description("Login Clinical")]
		LoginClinical,
		[Description("Clinical Home")]
		ClinicalHome
	}
}
