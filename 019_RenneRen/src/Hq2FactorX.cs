/*
 * Request and result models for a two-factor exchange with HQ. The user, method, code and any new
 * password or email go out, and masked contact details and a code come back.
 */
namespace RenneRen
{
    public class Hq2FactorRequestX : XamModelRequestHQ
    {
        public string UserName;
        public TwoFactorMethod TwoFactorAuthMethod;
        public string TwoFactorAuthCode;
        public string NewPassword;
        public string Email;
    }

    public class Hq2FactorResultX : XamModelResultHQ
    {
        public string EmailMasked;
        public string PhoneNumberMasked;
        public string AuthCode;
        public string UserName;
    }
}
