using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using TinyIoC;
using Xamarin.Forms;
using Xunit;

namespace Tests.Small {
	public class TwoFactorTests {
		private class Registration : Injection.IInjectionRegistration {
			public void Register(bool useDemoServices,TinyIoCContainer container) {
				container.Register<IPageNavigation,PageNavigation>();
				container.Register<ITwoFactorAuth,TwoFactorAuthDemo>();
				container.Register<IEServiceLogger,EServiceLoggerDemo>();
			}
		}

		[Fact]
		public void TwoFactor_AWrongCodeIsRefused_TheCodeSentClosesThePage() {
			TestPlatform.Init();
			Injection.IsUnitTesting=true;
			new Application { Resources=new PritaViaResourceDictionary() };
			Injection.Init(new Registration(),true);
			ViewModelBase.TimeMinimumLengthLoadingMS=0;
			NavigationManager.Inst.SetRootNavgation(new ContentPage());
			NavigationManager.Inst.MainPage=NavigationManager.Inst.GetNavigationPage();
			CheckinX checkin=new CheckinX {
				Patient=new PatientX { PatNum=7,Email="pat@example.com",WirelessPhone="5035550100" },
				Clinics=new List<ClinicX> { new ClinicX() },
				DoTwoFactorAuth=true,
				TwoFactorAuthOptions=AvailableTwoFactorMethods.EmailAvailable,
			};
			//As the check-in confirms: the page is shown modally and awaited until it closes.
			TwoFactorAuthVM vm=new TwoFactorAuthVM(checkin);
			Task taskPage=NavigationManager.Inst.PushModalAsync(new TwoFactorAuthPage(vm),true);
			Platform.MainLoop.Pump();
			Platform.MainLoop.Run(vm.EmailCommand.ExecuteAsync());
			Assert.False(vm.IsScreen1Showing);
			vm.RecoveryCode="99999";
			Platform.MainLoop.Run(vm.SubmitCommand.ExecuteAsync());
			Assert.Contains("Invalid Recovery Code.",vm.Errors);
			Assert.False(vm.Success);
			Assert.False(taskPage.IsCompleted);
			vm.RecoveryCode="12345";
			Platform.MainLoop.Run(vm.SubmitCommand.ExecuteAsync());
			Assert.True(vm.Success);
			Platform.MainLoop.Run(taskPage);
			Assert.True(taskPage.IsCompletedSuccessfully);
		}
	}
}
