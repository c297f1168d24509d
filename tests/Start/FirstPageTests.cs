using Platform;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
using Xamarin.Forms;
using Xunit;

namespace Tests.Start {
	///<summary>eClipboard's first page, as the demo sign-in opens it on the host.</summary>
	public class FirstPageTests : AppOnHost {
		private void SignInDemo(string target) {
			MasterVM.ValidationResult=new global::RenneRen.ValidationResultX();
			Head.Start(target);
			Type("[entry] User Name","demo");
			Type("[entry password]","22.4");
			Tap("LOGIN");
		}

		[Fact]
		public void eClipboardDemo_FirstPageValidatesTheDevice_BeforeCheckin() {
			SignInDemo("eClipboard");
			Assert.NotEqual(0,WaitFor("[button] Submit"));
			//The master page's view model runs the session's validation as the page appears: the demo office accepts the device.
			Assert.IsType<MasterVM>(Application.Current.MainPage.BindingContext);
			Assert.True(MasterVM.ValidationResult.IsDeviceValid);
		}
	}
}
