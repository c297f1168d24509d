/*
 * Two-factor reply with masked email and phone, an auth code and the user name.
 */
namespace RenneRen {
	public class Hq2FactorResultX : XamModelResultHQ {
		public string EmailMasked;
		public string PhoneNumberMasked;
		public string AuthCode;
		public string UserName;
	}
}
