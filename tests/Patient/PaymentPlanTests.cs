using System.Linq;
using System.Threading.Tasks;
using Platform;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Patient;
using Rg.Plugins.Popup.Services;
using RenneRen;
using Tests.ODMobile;
using Xamarin.Forms;
using Xunit;
using ViewManager = PritaVia.Shared.eClipboard.ViewManager;

namespace Tests.Patient {
	public class PaymentPlanTests {
		[Fact]
		public void PatientsPaymentPlans_ListTheOfficesPlans_TheSignatureGoesToTheOffice() {
			//The real services that the app registers (InjectionWeb), against the office's web service stand-in, which holds the patient's plan.
			ODMobileApp.Start(container => new InjectionWeb().Register(false,container));
			using var office=new OfficeServer($"http://localhost:{TestPlatform.FreePort()}/WebServiceMain");
			PersistentProperties.WebServiceMainURL=office.URL;
			office.SendCheckinLink("Pat","Lee");
			office.ListPayPlans.Add(new DynamicPaymentPlanModuleDataX { PaymentPlanXSelected=new PaymentPlanX { PayPlanNum=1,PatNum=1 } });
			//As the payment plan module's Sign Plans opens them for the patient.
			Platform.MainLoop.Run(PaymentPlanListVM.PassPatientToViewModel(1,true));
			Assert.True(ViewManager.PaymentPlanVC.IsOpen(out Page _,out PaymentPlanListVM vm));
			PaymentPlanX plan=Assert.Single(vm.ListItems);
			Assert.False(plan.IsSigned);
			//The patient signs the plan in the signature box.
			Task taskSign=new PaymentPlanVM().SignPaymentPlan.ExecuteAsync(plan);
			Platform.MainLoop.Pump();
			var vmSignature=(InputBoxVM)PopupNavigation.Instance.PopupStack.Last().BindingContext;
			vmSignature.PointsBindable=new[] { new Point(1,1),new Point(40,20) };
			Platform.MainLoop.Run(vmSignature.OkCommand.ExecuteAsync());
			Platform.MainLoop.Run(taskSign);
			Assert.Contains("Successfully signed Payment Plan.",Platform.DeviceServices.Toasts);
			Assert.Equal("1,1;40,20",office.ListPayPlans.Single().PaymentPlanXSelected.SignaturePat);
		}
	}
}
