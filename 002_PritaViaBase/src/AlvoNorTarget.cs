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
        ODFullPatient = eClipboardClinical
    }
}
