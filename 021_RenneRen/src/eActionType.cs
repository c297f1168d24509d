namespace RenneRen {
/// <summary>
/// None is 0 and therefore the default when no action is set.
/// </summary>
public enum eActionType {
	None,
	TreatmentPlan,
	MakePayment,
	Perio,
	PaymentPlan
}








}
