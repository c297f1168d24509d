/*
 * Lists the kinds of check-in step: sheets, image captures, treatment plans, payments and payment
 * plans.
 */
namespace PritaVia.Shared.eClipboard.Patient
{
	public enum CheckinActionType
	{
		Sheet,
		ImageCapture,
		TreatmentPlan,
		Payment,
		PaymentPlan
	}
}
