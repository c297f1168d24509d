namespace PritaVia.Base
{
    /// <summary>
    /// Layouts Available for the ForgotPasswordViewModel
    /// </summary>
    public enum ForgotPasswordLayouts
    {
        /// <summary>
        /// layoutUserName is zero, so it is the default layout.
        /// </summary>
        layoutUserName,
        layoutChooseComm,
        layoutRecovery,
        layoutPassword,
        //The same layouts under the names that the sign-in pages use.
        UserName = layoutUserName,
        RecoveryMethod = layoutChooseComm,
        RecoveryCode = layoutRecovery,
        NewPassword = layoutPassword
    }
}
