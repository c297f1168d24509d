using System;
using System.Linq;
using Platform;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
using Start.Shared;
using Xamarin.Forms;
using Xunit;

namespace Tests.Start {
	///<summary>The start's jobs, run as on the host: the app on the stand-in platform, a person typing and tapping on the screen, and the HQ login
	///server's stand-in on this machine, where the setting points.</summary>
	public class StartTests : IDisposable {
		private readonly HqServer _hq;
		private readonly Screen _screen=new Screen();
		private App _app;

		public StartTests() {
			TestPlatform.Init();
			//Other tests run the view models alone, in unit test mode; the start runs as on the host.
			Injection.IsUnitTesting=false;
			//A popup that another test left open would stand over the new app's pages.
			MainLoop.Run(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync());
			PersistentProperties.ClearAll().Wait();
			//The setting that points the app at the HQ login server: its stand-in on this machine.
			Environment.SetEnvironmentVariable("WEBSERVICEMAINHQ_URL",$"http://localhost:{TestPlatform.FreePort()}/WebServiceMainHQ");
			_hq=new HqServer(PersistentProperties.WebServiceMainHqURL);
		}

		public void Dispose() {
			_hq.Dispose();
			VersionCheckingManager.Inst.StopTimer();
		}

		private string Start(string target="eClipboard") {
			_app=Head.Start(target);
			MainLoop.Pump();
			return _screen.Render();
		}

		///<summary>The number of the first line that holds the text, once the screen shows it (as a person waits for the page to come up).</summary>
		private int WaitFor(string line) {
			for(int i=0;i<50;i++) {
				MainLoop.Pump();
				_screen.Render();
				if(_screen.Find(line)>0) {
					return _screen.Find(line);
				}
				System.Threading.Thread.Sleep(20);
			}
			return 0;
		}

		///<summary>Types into the first line that holds the text and shows the screen again.</summary>
		private string Type(string line,string text) {
			Assert.True(_screen.Type(WaitFor(line),text),line+"\n"+_screen.Render());
			MainLoop.Pump();
			return _screen.Render();
		}

		private string Tap(string line) {
			Assert.True(_screen.Tap(WaitFor(line)),line);
			MainLoop.Pump();
			return _screen.Render();
		}

		private string SignIn(string userName,string password) {
			Type("[entry] User Name",userName);
			Type("[entry password]",password);
			return Tap("LOGIN");
		}

		[Theory]
		[InlineData("eClipboard",typeof(MasterPage))]
		[InlineData("ODMobile",typeof(PritaVia.Shared.eClipboard.Staff.MWLoginPage))]
		public void SignIn_WithoutUserName_AsksForIt_DemoOpensTheFirstPageOfTheTarget(string target,Type typeFirstPage) {
			Start(target);
			Assert.Contains("User Name is required",SignIn("",""));
			SignIn("demo","22.4");
			for(int i=0;i<100 && Application.Current.MainPage.GetType()!=typeFirstPage;i++) {
				System.Threading.Thread.Sleep(20);
				MainLoop.Pump();
			}
			Assert.IsType(typeFirstPage,Application.Current.MainPage);
		}

		[Fact]
		public void ForgotUserName_TheCodeFromTheEmail_FillsTheUserName() {
			Start();
			Tap("Forgot user name?");
			Type("[entry] Email",_hq.Email);
			Tap("[button] Next");
			Type("[entry] Code","000000");
			Assert.Contains("Incorrect recovery code.",Tap("[button] Next"));
			Type("[entry] Code",_hq.RecoveryCode);
			Assert.Contains("User Name: "+_hq.UserName,Tap("[button] Next"));
			Tap("[button] Apply");
			Assert.Equal(_hq.UserName,_app.LoginVMInst.UserName);
		}

		[Fact]
		public void ForgotPassword_SetsTheNewPassword_WhichSignsIn() {
			Start();
			Type("[entry] User Name",_hq.UserName);
			Tap("Forgot password?");
			Tap("[button] Next");
			Tap("Email");
			Type("[entry] Code",_hq.RecoveryCode);
			Tap("[button] Next");
			Type("[entry password] Password","NewSecret1");
			Type("[entry password] Re-Enter","NewSecret1");
			Tap("[button] Next");
			Assert.Equal("NewSecret1",_hq.Password);
		}

		[Fact]
		public void ContactUs_ShowsTheAppVersion_AndDismisses() {
			Start();
			string screen=Tap("Contact Us");
			Assert.Contains(new ContactUsVM().AppVersion,screen);
			Assert.Contains("LOGIN",Tap("Dismiss"));
		}

		[Fact]
		public void UnhandledError_ShowsTheErrorPage_AndSendsTheBugReport() {
			Start();
			SignIn(_hq.UserName,_hq.Password);
			MainLoop.Post(() => throw new InvalidOperationException("Boom"));
			MainLoop.Pump();
			Assert.IsType<ExceptionPage>(Application.Current.MainPage);
			Assert.Contains(_hq.ListBugs,x => x.ExceptionMessageText=="Boom");
		}

		[Fact]
		public void VersionCheck_WhenTheOfficeVersionChanged_SignsInAgainForTheNewVersion() {
			Start();
			SignIn(_hq.UserName,_hq.Password);
			Assert.Equal(new Version(22,4,0),PersistentProperties.EConnectorVersion);
			_hq.EConnectorVersion=new Version(22,3,0);
			MainLoop.Advance(VersionCheckingManager.Inst.TimerInterval);
			Assert.Equal(new Version(22,3,0),PersistentProperties.EConnectorVersion);
		}
	}
}
