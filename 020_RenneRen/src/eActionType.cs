/*
 * Implicitly numbered: None is 0 and the default, then TreatmentPlan 1, Account 2.
 */
namespace RenneRen
{
    public enum eActionType
    {
        None,
        TreatmentPlan,
        Account
    }
}
