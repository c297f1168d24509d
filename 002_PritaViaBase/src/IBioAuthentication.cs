using System;
using System.Threading.Tasks;

namespace PritaVia.Base
{
    /// <summary>
    /// This interface describes all platform specific method calls regarding fingerprint
    /// and face ID authentication on iOS and Android.
    /// </summary>
    public interface IBioAuthentication : IInjectionDevice
    {
        BioAuthType GetBioAuthType();
        string GetBioAuthDescription();
        /// <summary>
        /// Result pairs a success flag with a message; by default this is the login check.
        /// </summary>
        Task<Tuple<bool, string>> TryValidateWithBioAuth(bool isLoginAuthentication = true);
        Task<bool> IsBioAuthSupported();
    }
}
