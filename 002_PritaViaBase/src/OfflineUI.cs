namespace PritaVia.Base
{
    /// <summary>
    /// Password recovery steps, listed in the order the flow moves through them.
    /// </summary>
    public enum PasswordRecoveryStatus
    {
        enterUser,
        selectComm,
        enterRecovery,
        enterPassword,
        verifiedPassword,
        //The same steps under the names that the sign-in pages use.
        UserName = enterUser,
        NotificationType = selectComm,
        RecoveryCode = enterRecovery,
        NewPassword = enterPassword,
        Complete = verifiedPassword,
        Reset = verifiedPassword
    }

    /// <summary>
    /// User-name recovery steps, listed in flow order.
    /// </summary>
    public enum UserNameRecoveryStatus
    {
        enterEmail,
        enterRecovery,
        verifiedRecovery,
        //The same steps under the names that the sign-in pages use.
        Email = enterEmail,
        RecoveryCode = enterRecovery,
        Complete = verifiedRecovery,
        Recovered = verifiedRecovery
    }

    public enum ListViewInfiniScrollOption
    {
        None,
        Enabled,
        //The same loading of more rows as the list scrolls down, under the names that the conversation lists give it.
        AutoLoad = Enabled,
        OnScrollLower = Enabled,
        ///<summary>More rows are loaded as the list scrolls up to its first row (a conversation's older messages).</summary>
        Top
    }

    public enum ToastLength
    {
        Short,
        Long
    }

    public enum NavigationPageType
    {
        TabbedPage,
        MasterDetail,
        NavigationPage
    }
}
