// Stand-in for the HQ login server (sign-in, the two-step recovery of a user name or password, bug reports) and for the device's
// client of it (IWebServiceMainHqSoap). The client posts a request's JSON to the setting's URL followed by the method's name and reads
// the result's JSON; the server answers on this machine, for one office with one user.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace Platform {
	///<summary>The device's client of the HQ login server.</summary>
	public class HqSoapClient : IWebServiceMainHqSoap {
		private static readonly HttpClient _http=new HttpClient { Timeout=TimeSpan.FromSeconds(10) };

		public Task<string> PritaViaValidateLogin(string requestJSON,string serviceURL) => Post(serviceURL,nameof(PritaViaValidateLogin),requestJSON);
		public Task<string> PritaViaTwoFactorAuth(string requestJSON,string serviceURL) => Post(serviceURL,nameof(PritaViaTwoFactorAuth),requestJSON);
		public Task<string> PritaViaSubmitUnhandledException(string requestJSON,string serviceURL) => Post(serviceURL,nameof(PritaViaSubmitUnhandledException),requestJSON);

		private static async Task<string> Post(string serviceURL,string method,string requestJSON) {
			HttpResponseMessage response=await _http.PostAsync(serviceURL.TrimEnd('/')+"/"+method,new StringContent(requestJSON,Encoding.UTF8,"application/json"));
			response.EnsureSuccessStatusCode();
			return await response.Content.ReadAsStringAsync();
		}
	}

	///<summary>The HQ login server on this machine, at the URL it is given (a localhost one). The office signed up has one user, whose user name,
	///password, email and recovery code are below; a BYOD token from a link signs in without them.</summary>
	public class HqServer : LocalServer {
		public string UserName="office";
		public string Password="office1";
		public string Email="office@example.com";
		public string RecoveryCode="123456";
		///<summary>The office's version: the setting OFFICE_VERSION (e.g. 19.2 for an office whose devices start the older flows), else 22.4.</summary>
		public Version EConnectorVersion=Version.Parse(Environment.GetEnvironmentVariable("OFFICE_VERSION") ?? "22.4.0");
		///<summary>The office has eClipboard Clinical (on, as the host's office has it): the kiosk's menu offers the clinician's sign-in.</summary>
		public bool EClipboardClinicalEnabled=true;
		///<summary>The office's web service, which the sign-in gives the device.</summary>
		public string OfficeURL="";
		///<summary>The bug reports received.</summary>
		public readonly List<BugSubmissionRequestX> ListBugs=new List<BugSubmissionRequestX>();
		public HqServer(string url) : base(url) {
		}

		protected override string Answer(string method,string requestJSON) {
			switch(method) {
				case nameof(IWebServiceMainHqSoap.PritaViaValidateLogin):
					var login=XamConvert.DeserializeObject<HqLoginRequestX>(requestJSON);
					bool isValid=!string.IsNullOrEmpty(login.ByodToken) || !string.IsNullOrEmpty(login.Token) || (login.Username==UserName && login.Password==Password);
					return XamConvert.SerializeObject(new HqLoginResultX { IsValid=isValid,ErrorText=isValid ? "" : "Invalid user name or password.",
						EConnectorVersion=EConnectorVersion,RegKey="HOSTREGKEY",RegKeyNum=1,EndpointURL=OfficeURL,AppTarget=login.AppTarget,ByodToken=login.ByodToken,
						TokenExpirationDate=DateTime.Today.AddDays(1),ListClinicsSignedUp=new List<long>(),EClipboardClinicalEnabled=EClipboardClinicalEnabled });
				case nameof(IWebServiceMainHqSoap.PritaViaTwoFactorAuth):
					var request=XamConvert.DeserializeObject<Hq2FactorRequestX>(requestJSON);
					var result=new Hq2FactorResultX { IsValid=true };
					if(request.Email!=null) {
						//Recovery of the user name: the code goes to the email, and the app compares it.
						result.IsValid=request.Email==Email;
						result.AuthCode=RecoveryCode;
						result.UserName=UserName;
					}
					else if(request.UserName!=UserName) {
						result.IsValid=false;
					}
					else if(request.TwoFactorAuthCode!=null) {
						result.IsValid=request.TwoFactorAuthCode==RecoveryCode;
						Password=request.NewPassword??Password;
					}
					else {
						result.EmailMasked="o*****@example.com";
					}
					result.ErrorText=result.IsValid ? "" : "Not found.";
					return XamConvert.SerializeObject(result);
				default:
					ListBugs.Add(XamConvert.DeserializeObject<BugSubmissionRequestX>(requestJSON));
					return XamConvert.SerializeObject(new BugSubmissionResultX { IsValid=true,IsSuccessful=true });
			}
		}
	}

	///<summary>A server on this machine at the URL it is given: answers the text of each request posted to it with the text that Answer gives
	///for it and the last segment of its URL.</summary>
	public abstract class LocalServer : IDisposable {
		private readonly HttpListener _listener=new HttpListener();

		protected LocalServer(string url) {
			_listener.Prefixes.Add(url.TrimEnd('/')+"/");
			_listener.Start();
			Task.Run(Listen);
		}

		protected abstract string Answer(string method,string requestText);

		private async Task Listen() {
			while(_listener.IsListening) {
				HttpListenerContext context;
				try {
					context=await _listener.GetContextAsync();
				}
				catch(Exception) {
					return;
				}
				string requestText=new StreamReader(context.Request.InputStream).ReadToEnd();
				byte[] bytes=Encoding.UTF8.GetBytes(Answer(context.Request.Url.Segments[^1],requestText));
				context.Response.OutputStream.Write(bytes,0,bytes.Length);
				context.Response.Close();
			}
		}

		public void Dispose() {
			_listener.Close();
		}
	}
}
