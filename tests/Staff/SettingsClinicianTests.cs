using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using Tests.ODMobile;
using Xunit;

namespace Tests.Staff {
	///<summary>The clinician's sign-in on the clinical app (demo office) and the clinician home it opens.</summary>
	public class SettingsClinicianTests {
		[Fact]
		public void ClinicianHome_AClinicianSignedInWithAPin_SeesTheirProviderDashboard() {
			ODMobileApp.Start(container => new InjectionWeb().Register(true,container));
			PersistentProperties.AppCur=AlvoNorTarget.eClipboardClinical;
			//As on the device: the preferences refuse what the clinical app does not use.
			Injection.IsUnitTesting=false;
			try {
				IUserOD userOD=Injection.Resolve<IUserOD>();
				Assert.True(ODMobileApp.Run(userOD.Login("Demo","Password",true)));
				Assert.True(ODMobileApp.Run(userOD.CreatePin("Demo","Password","1234")));
				Assert.True(userOD.IsClinicalUserLoggedIn());
				ClinicianHomeVM vm=new ClinicianHomeVM(new PatientX { PatNum=1,FName="John",LName="Smith" });
				Platform.MainLoop.Run(vm.OnAppearingExt());
				Assert.Equal(1,vm.UserOdCur.UserNum);
				Assert.True(vm.ShowProviderDashboard);
				Assert.NotNull(vm.ProviderDashboardData);
			}
			finally {
				Injection.IsUnitTesting=true;
			}
		}
	}
}
