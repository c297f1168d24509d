namespace PritaVia.Base
{
    public enum AlvoNorTarget
    {
        /// <summary>
        /// Names the app the shared code is running for.
        /// </summary>
        eClipboard,
        ODMobile,
        eClipboardClinical,
        //The same targets under the names that the sign-in page maps to the login server's targets.
        ODhq = eClipboard,
        ODFullPatient = eClipboardClinical,
        //The same targets under the names that the preferences and databases of the older and newer shared parts use.
        Checkin = eClipboard,
        MobileWeb = ODMobile,
        AppEClipboard = eClipboard,
        EClipboard = eClipboard,
        AppMobile = ODMobile,
        AppProvider = eClipboardClinical,
        ///<summary>The clinical app, as the view manager names it where a signed-in clinician sees the chosen patient's bubble.</summary>
        BravaTec = eClipboardClinical,
        ///<summary>The staff app, as the security settings name it.</summary>
        Staff = ODMobile,
        ///<summary>The staff app, as its text messaging database and preferences name it.</summary>
        TelbeTix = ODMobile,
        ///<summary>The preferences of the older check-in generation that both apps keep. A value of its own (after the aliases above it
        ///would take eClipboardClinical's, and the preferences of the clinical app would read as the older generation's).</summary>
        Both = eClipboardClinical + 1
    }
}
