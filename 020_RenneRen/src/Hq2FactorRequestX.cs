/*
 * Two-factor request to HQ carrying user name, method, code, new password and email.
 */
namespace RenneRen {
	public class Hq2FactorRequestX : XamModelRequestHQ {
		public string UserName;
		public TwoFactorMethod TwoFactorAuthMethod;
		public string TwoFactorAuthCode;
		public string NewPassword;
		public string Email;
	}
}
