using Platform;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Patient;
using Xamarin.Forms;
using Xunit;

namespace Tests.Start {
	///<summary>eClipboard's first page, as the demo sign-in opens it on the host.</summary>
	public class FirstPageTests {
		private readonly Screen _screen=new Screen();

		private void SignInDemo(string target) {
			TestPlatform.Init();
			Injection.IsUnitTesting=false;
			PersistentProperties.ClearAll().Wait();
			MasterVM.ValidationResult=new global::RenneRen.ValidationResultX();
			Head.Start(target);
			MainLoop.Pump();
			_screen.Render();
			_screen.Type(_screen.Find("[entry] User Name"),"demo");
			_screen.Type(_screen.Find("[entry password]"),"22.4");
			_screen.Tap(_screen.Find("LOGIN"));
		}

		///<summary>The number of the first line that holds the text, once the screen shows it.</summary>
		private int WaitFor(string text) {
			for(int i=0;i<100;i++) {
				MainLoop.Pump();
				_screen.Render();
				if(_screen.Find(text)>0) {
					return _screen.Find(text);
				}
				System.Threading.Thread.Sleep(20);
			}
			return 0;
		}

		[Fact]
		public void eClipboardDemo_FirstPageValidatesTheDevice_BeforeCheckin() {
			SignInDemo("eClipboard");
			Assert.NotEqual(0,WaitFor("[button] Submit"));
			VersionCheckingManager.Inst.StopTimer();
			//The master page's view model runs the session's validation as the page appears: the demo office accepts the device.
			Assert.IsType<MasterVM>(Application.Current.MainPage.BindingContext);
			Assert.True(MasterVM.ValidationResult.IsDeviceValid);
		}

		[Fact]
		public void eClipboardClinicalDemo_AClinicianSignsInWithANewPin_ToTheClinicianHome() {
			SignInDemo("eClipboardClinical");
			_screen.Type(WaitFor("[entry] :"),"Demo");
			_screen.Type(_screen.Find("[entry password]"),"wrong");
			_screen.Tap(_screen.Find("[button] Login"));
			Assert.NotEqual(0,WaitFor("Demo credentials"));
			_screen.Type(_screen.Find("[entry password]"),"Password");
			_screen.Tap(_screen.Find("[button] Login"));
			//The PIN popup: the password again, the PIN and its confirmation, each entry below its label.
			int lineTitle=WaitFor("Create PIN");
			_screen.Type(lineTitle+2,"Password");
			_screen.Type(lineTitle+4,"1234");
			_screen.Type(lineTitle+6,"1234");
			_screen.Tap(_screen.Find("[button] Create"));
			Assert.NotEqual(0,WaitFor("[button] Select Patient"));
			VersionCheckingManager.Inst.StopTimer();
			Assert.Equal("1234",PreferenceXamCache.Inst.Pin);
		}
	}
}
