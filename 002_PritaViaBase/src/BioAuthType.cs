namespace PritaVia.Base
{
    /// <summary>
    /// This emumerator contains a list of available biometric authentication types on iOS
    /// and Android.
    /// </summary>
    public enum BioAuthType
    {
        /// <summary>
        /// None is zero, so an unset value reads as None.
        /// </summary>
        None,
        Fingerprint,
        FaceID
    }
}
