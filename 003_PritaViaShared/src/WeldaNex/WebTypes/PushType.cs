/*
 * Lists the kinds of push notification, grouped by the CI_, ODM_ and CL_ prefixes, with None as
 * the zero default.
 */
namespace WeldaNex.WebTypes
{
	public enum PushType {
		None,
		CI_CheckinPatient,
		CI_AddSheet,
		CI_RemoveSheet,
		CI_GoToCheckin,
		CI_NewEClipboardPrefs,
		CI_IsAllowedChanged,
		ODM_NewTextMessage,
		ODM_LogoutODUser,
		CI_TreatmentPlan,
		CI_RemoveTreatmentPlan,
		CI_SendPayment,
		CI_RefreshPayment,
		CI_PaymentPlan,
		CI_RemovePaymentPlan,
		ODM_Erx,
		ODM_ErxPatient,
		CL_ExamSheet
	}
}
