using System;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace Start.Shared {
	///<summary>Address for web mobile and MobileAppDevice functions in the HQ server.  Mitigates the need for multiple assemblies (dlls/libraries).</summary>
	public class WebServiceMainHQ : IWebServiceMainHq {
		
		///<summary>Wrapper for jsonified interfaced method.</summary>
		public async Task<HqLoginResultX> PritaViaValidateLogin(HqLoginRequestX request){
			// Each call serializes the typed request to JSON, sends it through the SOAP layer to
			// the HQ URL stored in persistent properties, then deserializes the typed result.
			String requestJSON=XamConvert.SerializeObject<HqLoginRequestX>(request);
			// The URL is read on every call, so a changed WebServiceMainHqURL takes effect on the
			// next request.
			String resultJSON=await Injection.Resolve<IWebServiceMainHqSoap>().PritaViaValidateLogin(requestJSON,PersistentProperties.WebServiceMainHqURL);
			return XamConvert.DeserializeObject<HqLoginResultX>(resultJSON);
		}

		///<summary>Wrapper for jsonified interfaced method.</summary>
		public async Task<Hq2FactorResultX> PritaViaTwoFactorAuth(Hq2FactorRequestX request){
			// Same JSON round trip as login; any failure from the SOAP call propagates to the
			// caller unchanged.
			String requestJSON=XamConvert.SerializeObject<Hq2FactorRequestX>(request);
			String resultJSON=await Injection.Resolve<IWebServiceMainHqSoap>().PritaViaTwoFactorAuth(requestJSON,PersistentProperties.WebServiceMainHqURL);
			return XamConvert.DeserializeObject<Hq2FactorResultX>(resultJSON);
		}

		///<summary>Wrapper for jsonified interfaced method.</summary>
		public async Task<BugSubmissionResultX> PritaViaSubmitUnhandledException(BugSubmissionRequestX request){
			String requestJSON=XamConvert.SerializeObject<BugSubmissionRequestX>(request);
			String resultJSON=await Injection.Resolve<IWebServiceMainHqSoap>().PritaViaSubmitUnhandledException(requestJSON,PersistentProperties.WebServiceMainHqURL);
			return XamConvert.DeserializeObject<BugSubmissionResultX>(resultJSON);
		}
	}
}
