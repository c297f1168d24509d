/*
 * Lists five check-in action kinds; Sheet, value zero, is the default.
 */
namespace PritaVia.Shared.eClipboard.Patient {
	public enum CheckinActionType {
		Sheet,
		ImageCapture,
		TreatmentPlan,
		Payment,
		PaymentPlan,
	}
}
