using System;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace Start.Shared {
	///<summary>Mocking the server calls of the WebServiceMainHQ Web Service for Unit Tests and Demo Mode.</summary>
	public class WebServiceMainHQDemo : DemoAbs, IWebServiceMainHq {

		///<summary>Always returns a valid HqLoginResultX. Used for unit tests and Demo Mode.</summary>
		public async Task<HqLoginResultX> PritaViaValidateLogin(HqLoginRequestX request) {
			await Delay();
			HqLoginResultX retVal=new HqLoginResultX();
			retVal.IsValid=true;
			// The password must be a numeric version such as "3.2", which becomes 3.2.0; anything
			// Version.Parse rejects, such as "abc" or an empty string, throws.
			retVal.EConnectorVersion=Version.Parse(request.Password+".0");
			retVal.RegKey="DEMOREGKEY";
			retVal.RegKeyNum=1;
			retVal.ClinicNum=0;//demo 0
			retVal.EndpointURL="DEMOURL";
			retVal.AppTarget=request.AppTarget;
			retVal.CustPatNum=1;
			retVal.IsAppOutdated=false;//demo false
			retVal.Token="";
			retVal.TokenExpirationDate=DateTime.Today.AddYears(1);
			// AppTarget and ByodToken echo the request, so the demo result matches what the caller
			// sent.
			retVal.ByodToken=request.ByodToken;
			retVal.EClipboardClinicalEnabled=false;
			return retVal;
		}

		///<summary>Mocking the server calls of the Hq2FactorResultX Web Service for Demo Mode.</summary>
		public async Task<Hq2FactorResultX> PritaViaTwoFactorAuth(Hq2FactorRequestX request) {
			// Demo mode has no two-factor path, so this always fails and callers must avoid it
			// when demo services are registered.
			throw new Exception("No Demo Mode for 2 factor authentication.");
		}

		///<summary>Mocking the server calls of the BugSubmissionResult Web Service for Demo Mode.</summary>
		public async Task<BugSubmissionResultX> PritaViaSubmitUnhandledException(BugSubmissionRequestX request) {
			await Delay();
			BugSubmissionResultX retVal=new BugSubmissionResultX();
			// Fixed sample text; the submission always reports success and validity.
			retVal.ErrorText="ERROR: J CODE: O SECTION: E";
			retVal.ErrorTextVerbose = "SYSTEM-ERROR: J-O-E - 'Self destruct sequence halted'";
			retVal.IsSuccessful=true;
			retVal.IsValid=true;
			return retVal;
		}
	}
}
