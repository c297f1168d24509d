using PritaVia.Base;
using System.Threading.Tasks;
using RenneRen;

namespace Start.Shared {
    /// <summary>
	/// Interface for talking to the webservice on the server.
	/// </summary>
	public interface IWebServiceMainHq : IInjectionWeb {
		Task<HqLoginResultX> PritaViaValidateLogin(HqLoginRequestX request);
		/// <summary>
		/// Completes two-factor sign-in after a login check, using the request data.
		/// </summary>
		Task<Hq2FactorResultX> PritaViaTwoFactorAuth(Hq2FactorRequestX request);
		/// <summary>
		/// Reports an unhandled exception to the head office service.
		/// </summary>
		Task<BugSubmissionResultX> PritaViaSubmitUnhandledException(BugSubmissionRequestX request);
	}
}
