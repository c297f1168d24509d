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
        layoutPassword
    }
}
