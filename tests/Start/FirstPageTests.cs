using Platform;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
using Xamarin.Forms;
using Xunit;

namespace Tests.Start {
	///<summary>eClipboard's first page, as the demo sign-in opens it on the host.</summary>
	public class FirstPageTests {
		[Fact]
		public void eClipboardDemo_FirstPageValidatesTheDevice_BeforeCheckin() {
			TestPlatform.Init();
			Injection.IsUnitTesting=false;
			PersistentProperties.ClearAll().Wait();
			MasterVM.ValidationResult=new global::RenneRen.ValidationResultX();
			Screen screen=new Screen();
			Head.Start("eClipboard");
			MainLoop.Pump();
			screen.Render();
			screen.Type(screen.Find("[entry] User Name"),"demo");
			screen.Type(screen.Find("[entry password]"),"22.4");
			screen.Tap(screen.Find("LOGIN"));
			for(int i=0;i<100 && !MasterVM.ValidationResult.IsDeviceValid;i++) {
				System.Threading.Thread.Sleep(20);
				MainLoop.Pump();
			}
			VersionCheckingManager.Inst.StopTimer();
			//The master page's view model runs the session's validation as the page appears: the demo office accepts the device.
			Assert.IsType<MasterVM>(Application.Current.MainPage.BindingContext);
			Assert.True(MasterVM.ValidationResult.IsDeviceValid);
			Assert.Contains("Check-in",screen.Render());
		}
	}
}
