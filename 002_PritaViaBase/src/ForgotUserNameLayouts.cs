namespace PritaVia.Base
{
    /// <summary>
    /// Layouts Available for the ForgotUserNameViewModel
    /// </summary>
    public enum ForgotUserNameLayouts
    {
        /// <summary>
        /// layoutEmail is zero, so it is the default layout.
        /// </summary>
        layoutEmail,
        layoutRecovery,
        layoutVerified,
        //The same layouts under the names that the sign-in pages use.
        EnterEmail = layoutEmail,
        EnterRecoveryCode = layoutRecovery,
        ShowUserName = layoutVerified
    }
}
