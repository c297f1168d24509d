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
			//A popup that another test left open would stand over the new app's pages.
			MainLoop.Run(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync());
			PersistentProperties.ClearAll().Wait();
			//The app as newly installed: no pages registered for navigation by an app that an earlier test ran, no preferences in memory.
			typeof(NavigationManager).GetProperty(nameof(NavigationManager.Inst)).SetValue(null,System.Activator.CreateInstance(typeof(NavigationManager),true));
			PreferenceXamCache.Inst=new PreferenceXamCache();
			MasterVM.ValidationResult=new global::RenneRen.ValidationResultX();
			Head.Start(target);
			MainLoop.Pump();
			_screen.Render();
			_screen.Type(_screen.Find("[entry] User Name"),"demo");
			_screen.Type(_screen.Find("[entry password]"),"22.4");
			_screen.Tap(_screen.Find("LOGIN"));
		}

		[Fact]
		public void eClipboardDemo_FirstPageValidatesTheDevice_BeforeCheckin() {
			SignInDemo("eClipboard");
			Assert.NotEqual(0,_screen.WaitFor("[button] Submit"));
			VersionCheckingManager.Inst.StopTimer();
			//The master page's view model runs the session's validation as the page appears: the demo office accepts the device.
			Assert.IsType<MasterVM>(Application.Current.MainPage.BindingContext);
			Assert.True(MasterVM.ValidationResult.IsDeviceValid);
		}
	}
}
