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
        verifiedPassword
    }

    /// <summary>
    /// User-name recovery steps, listed in flow order.
    /// </summary>
    public enum UserNameRecoveryStatus
    {
        enterEmail,
        enterRecovery,
        verifiedRecovery
    }

    public enum ListViewInfiniScrollOption
    {
        None,
        Enabled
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
