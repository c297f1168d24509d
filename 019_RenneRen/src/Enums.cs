/*
 * Enumerations shared by the models. For ApplicationTarget, TwoFactorMethod and YNU, the first
 * member (None or Unknown) is the value of an unset field.
 */
namespace RenneRen
{
    public enum ApplicationPlatform
    {
        Android,
        iOS,
        UWP,
    }

    public enum ApplicationTarget
    {
        None,
        Checkin,
        MobileWeb,
    }

    public enum SendStatus
    {
        Success,
        FailedSendingToEconnector,
        FailedAtHQ,
        Pending,
        FailedSendingToPhone,
    }

    public enum TwoFactorMethod
    {
        None,
        Sms,
        Email,
    }

    public enum YNU
    {
        Unknown,
        Yes,
        No,
    }
}
