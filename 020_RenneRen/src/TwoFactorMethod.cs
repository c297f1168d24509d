/*
 * Second-factor choice: None (0, the default), Sms (1) or Email (2).
 */
namespace RenneRen
{
    public enum TwoFactorMethod
    {
        None,
        Sms,
        Email
    }
}
