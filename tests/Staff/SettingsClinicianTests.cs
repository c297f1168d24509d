using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using Tests.ODMobile;
using Xunit;

namespace Tests.Staff {
	///<summary>The clinician's sign-in on the clinical app (demo office) and the clinician home it opens.</summary>
	public class SettingsClinicianTests {
		///<summary>The office's web service as the test sets it: each request is answered with the user given, and its method is kept.</summary>
		private class OfficeUser : IWebServiceMain {
			public UserOdX User;
			public List<string> ListMethods=new List<string>();
			public Task<XmlNode> ProcessXamarinRequest(string dtoString,string serviceURL) {
				ListMethods.Add(XamConvert.DeserializeObject<XamarinDtoInfo>(XamConvert.DeserializeObject<XamarinRequest>(dtoString).XamarinDtoInfoJson).MethodName);
				XmlDocument doc=new XmlDocument();
				doc.LoadXml("<Result><result/></Result>");
				doc.DocumentElement.FirstChild.InnerText=XamConvert.SerializeObject(User);
				return Task.FromResult<XmlNode>(doc.DocumentElement);
			}
		}

		[Fact]
		public void ClinicianSignIn_ARestrictedUserWithoutTheDevicesClinic_IsRefused_AndNotSignedIn() {
			OfficeUser office=new OfficeUser { User=new UserOdX { UserNum=1,UserName="Admin",ClinicIsRestricted=true,ListAvailableClinics=new List<long>() } };
			ODMobileApp.Start(container => {
				new InjectionWeb().Register(false,container);
				container.Register<IWebServiceMain>(office);
			});
			PersistentProperties.AppCur=AlvoNorTarget.eClipboardClinical;
			//A device that no clinician is signed in on (the preferences outlive a test); the user may use none of the clinics.
			PritaVia.Shared.eClipboard.Common.PreferenceXamCache.Inst.CurUserNum=0;
			IUserOD userOD=Injection.Resolve<IUserOD>();
			Task<bool> task=userOD.Login("Admin","admin1",true);
			Platform.MainLoop.Run(task);
			Assert.True(task.IsFaulted);
			Assert.False(userOD.IsClinicalUserLoggedIn(false));
			Assert.DoesNotContain("SetUserLoggedIn_22_3_1",office.ListMethods);
		}

		[Fact]
		public void ProviderDashboard_AskedAfterTheClinicianLoggedOut_IsFetchedFromTheOffice() {
			ODMobileApp.Start(container => new InjectionWeb().Register(false,container));
			using var office=new Platform.OfficeServer($"http://localhost:{TestPlatform.FreePort()}/WebServiceMain");
			PersistentProperties.WebServiceMainURL=office.URL;
			PersistentProperties.AppCur=AlvoNorTarget.eClipboardClinical;
			IUserOD userOD=Injection.Resolve<IUserOD>();
			Assert.True(ODMobileApp.Run(userOD.Login("Admin","admin1")));
			Assert.True(ODMobileApp.Run(userOD.Logout()));
			Assert.NotNull(ODMobileApp.Run(userOD.GetInstProviderDashboardData()));
		}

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
