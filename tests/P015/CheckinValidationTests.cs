using System.Threading.Tasks;
using System.Xml;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Patient;
using RenneRen;
using Rg.Plugins.Popup.Services;
using TinyIoC;
using Xamarin.Forms;
using Xunit;

namespace Tests.P015 {
	///<summary>Check-in's staff validation: the device asks for an office user in a popup before it lets a patient check in.</summary>
	public class CheckinValidationTests {
		///<summary>The office's web service, answering the user check with the reply given.</summary>
		private class WebServiceMainFake : IWebServiceMain {
			public bool IsUserValid;
			public Task<XmlNode> ProcessXamarinRequest(string dtoString,string serviceURL) {
				XmlDocument doc=new XmlDocument();
				XmlElement root=doc.CreateElement("Result");
				XmlElement node=doc.CreateElement("result");
				node.InnerText=XamConvert.SerializeObject(IsUserValid);
				root.AppendChild(node);
				return Task.FromResult<XmlNode>(root);
			}
		}

		private class Registration : Injection.InjectionRegistrationWebAbs {
			public WebServiceMainFake WebService=new WebServiceMainFake();
			public override void Register(bool useDemoServices,TinyIoCContainer container) {
				container.Register<IPageNavigation,PageNavigation>();
				container.Register<IWebServiceMain>(WebService);
			}
		}

		[Fact]
		public void ValidateOdLogin_WaitsInThePopup_UntilTheOfficeAcceptsTheUser() {
			TestPlatform.Init();
			Injection.IsUnitTesting=true;
			new Application();
			Registration registration=new Registration();
			Injection.Init(registration,false);
			NavigationManager.Inst.SetRootNavgation(new ContentPage());
			NavigationManager.Inst.MainPage=NavigationManager.Inst.GetNavigationPage();
			Task<bool> taskValidate=new DeviceValidation().ValidateOdLogin();
			Platform.MainLoop.Pump();
			ValidateUserVM vm=Assert.IsType<ValidateUserPage>(Assert.Single(PopupNavigation.Instance.PopupStack)).GetViewModel<ValidateUserVM>();
			vm.Username="front";
			vm.Password="wrong";
			Platform.MainLoop.Run(vm.OkCommand.ExecuteAsync());
			Assert.Equal("Invalid Username or password.",Assert.Single(vm.Errors));
			Assert.False(taskValidate.IsCompleted);
			registration.WebService.IsUserValid=true;
			Platform.MainLoop.Run(vm.OkCommand.ExecuteAsync());
			Platform.MainLoop.Run(taskValidate);
			Assert.True(taskValidate.Result);
			Assert.Empty(PopupNavigation.Instance.PopupStack);
		}
	}
}
