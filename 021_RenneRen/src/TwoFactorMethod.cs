/*
 * Enumerates None, Sms and Email, with SMS a second name for Sms's value.
 */
namespace RenneRen {
public enum TwoFactorMethod {
	None,
	Sms,
	Email,
	SMS=Sms
}








}
