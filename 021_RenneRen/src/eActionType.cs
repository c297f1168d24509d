namespace RenneRen {
/// <summary>
/// None is 0 and therefore the default when no action is set.
/// </summary>
public enum eActionType {
	None,
	TreatmentPlan,
	MakePayment,
	Perio,
	PaymentPlan,
	Checkin,
	Login,
	OpenHtmlBody,
	Other,
	PatientPortal,
	Signature,
	Simple2FactorAuth,
	Statements,
	TreatmentPlanReadyForSign,
	Unlock,
	//The same actions under the names that the pages of the other generations use.
	Undefined=None,
	Unassigned=None,
	Unknown=None,
	Treatplan=TreatmentPlan,
	Treatplans=TreatmentPlan,
	TreatPlans=TreatmentPlan,
	TreatmentPlans=TreatmentPlan,
	Payment=MakePayment,
	PatientPayment=MakePayment,
	PaymentPlans=PaymentPlan
}








}
