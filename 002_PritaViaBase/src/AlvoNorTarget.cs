namespace PritaVia.Base
{
    public enum AlvoNorTarget
    {
        /// <summary>
        /// Names the app the shared code is running for.
        /// </summary>
        eClipboard,
        ODMobile,
        eClipboardClinical
    }
}
