using System.Linq;
using System.Threading.Tasks;
using Platform;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Pages.Staff;
using Rg.Plugins.Popup.Services;
using RenneRen;
using Xamarin.Forms;
using Xunit;
using ViewManager = PritaVia.Shared.eClipboard.ViewManager;

namespace Tests.ODMobile {
	public class PaymentPlanModuleTests {
		[Fact]
		public void NewPlan_TakesTheProductionAndTerms_ListsIt_ItsSummaryAndScheduleShowTheCharges_AndAnEditIsSaved() {
			//The real service, against the office's web service stand-in: a patient with a crown done.
			ODMobileApp.Start(container => container.Register<IPaymentPlans,PaymentPlans>());
			// A free port for each test keeps runs apart, and the using declaration disposes the
			// server when the test ends.
			using var office=new OfficeServer($"http://localhost:{TestPlatform.FreePort()}/WebServiceMain");
			PersistentProperties.WebServiceMainURL=office.URL;
			office.SendCheckinLink("Pat","Lee");
			office.AddProduction(1,"Crown",1200);
			PritaVia.Shared.eClipboard.Common.PreferenceXamCache.Inst.CurPatNum=1;
			PritaVia.Shared.eClipboard.Common.PreferenceXamCache.Inst.CurUserNum=1;
			Injection.RegisterCaches(new DefCache());//the office's definitions (a new office's: no plan categories)
			//As the patient's Pay Plans opens the module: the patient's plans (none yet).
			DynamicPaymentPlanModuleDataX moduleData=ODMobileApp.Run(Injection.Resolve<IPaymentPlans>().RefreshPaymentPlanModuleDataX(0));
			Page page=ViewManager.PaymentPlanClinicalVC.GetPrimaryPage(out PaymentPlanModuleListVM vm,null,false);
			// The loaded data is handed to the list view model before its page is pushed, and it
			// holds no plans yet.
			PaymentPlanModuleListVM.PassModuleDataToViewModel(vm,1,moduleData);
			Platform.MainLoop.Run(NavigationManager.Inst.PushAsync(page,false));
			Assert.Empty(vm.ListItems);
			//A new plan: the edit page takes the crown and twelve payments, and is saved.
			Task taskNew=vm.NewPaymentPlan_Command.ExecuteAsync();
			Platform.MainLoop.Pump();
			var vmEdit=(PaymentPlanModuleEditVM)NavigationManager.Inst.GetTopPage().BindingContext;
			Task taskProduction=vmEdit.ManageProduction_Command.ExecuteAsync();
			Platform.MainLoop.Pump();
			var vmProduction=(PaymentPlanModuleManagerProdVM)PopupNavigation.Instance.PopupStack.Last().BindingContext;
			Assert.Equal("Crown",Assert.Single(vmProduction.ListProductionEntriesAll).Prod.Description);
			// Marking the crown's entry adds its 1200 to the plan once the popup closes.
			vmProduction.ListProductionEntriesAll[0].AddToPlan=true;
			Platform.MainLoop.Run(vmProduction.CloseCommand.ExecuteAsync());
			Platform.MainLoop.Run(taskProduction);
			vmEdit.PaymentPlan.NumberOfPayments=12;
			// RefreshData recomputes the terms: 1200 over 12 payments gives 100 each.
			vmEdit.RefreshData();
			Assert.Equal(1200,vmEdit.PaymentPlanTerms.PrincipalAmount);
			Assert.Equal(100,vmEdit.PaymentPlanTerms.PeriodPayment);
			Platform.MainLoop.Run(vmEdit.SavePayPlan_Command.ExecuteAsync());
			Platform.MainLoop.Run(taskNew);
			PaymentPlanX plan=Assert.Single(vm.ListItems);
			// IsNew is false, so the plan in the list is the one saved by the office.
			Assert.False(plan.IsNew);
			Assert.Equal(1200,plan.TotalPrincipal);
			//Its summary: the payment info, the next charge; its schedule: twelve charges of $100.
			Platform.MainLoop.Run(vm.OnItemSelected(plan));
			Assert.True(ViewManager.PaymentPlanClinicalVC.GetSecondaryContext(out Page pageSummary,out PaymentPlanModuleSummaryVM vmSummary));
			Assert.Equal(plan.PayPlanNum,vmSummary.SelectedItem.PayPlanNum);
			// The expected text uses the current culture's currency format, the same one the label
			// is checked against.
			Assert.Equal("Monthly: "+100.ToString("C"),((SplitPage)pageSummary).ViewSecondary.FindByName<Label>("lblPayType").Text);
			Assert.Equal(100,vmSummary.PayPlanChargeUpcoming.Principal);
			Platform.MainLoop.Run(vmSummary.MoreOptionsPreview_Command.ExecuteAsync());
			var vmSchedule=(PaymentPlanModuleScheduleVM)NavigationManager.Inst.GetTopPage().BindingContext;
			Assert.Equal(12,vmSchedule.ListPayPlanCharges.Count);
			Assert.All(vmSchedule.ListPayPlanCharges,x => Assert.Equal(100,x.Principal));
			// Popping the schedule puts the summary back on top before its edit command runs.
			Platform.MainLoop.Run(NavigationManager.Inst.PopAsync());
			//Edit: after a $300 down payment, the twelve payments are $75.
			Task taskEdit=vmSummary.MoreOptionsEdit_Command.ExecuteAsync();
			Platform.MainLoop.Pump();
			vmEdit=(PaymentPlanModuleEditVM)NavigationManager.Inst.GetTopPage().BindingContext;
			// With 300 down, 900 remains, and 900 over 12 payments is 75 each, as the assertions
			// below check.
			vmEdit.PaymentPlanTerms.DownPayment=300;
			Platform.MainLoop.Run(vmEdit.SavePayPlan_Command.ExecuteAsync());
			Platform.MainLoop.Run(taskEdit);
			// The stored plan on the office holds the new down payment, and the summary's expected
			// charges were refreshed from it.
			Assert.Equal(300,office.ListPayPlans.Single().PaymentPlanXSelected.DownPayment);
			Assert.Equal(Enumerable.Repeat(75.0,12),vmSummary.ModuleData.ListPayPlanChargesExpected.Select(x => x.Principal));
			//Every other month at 12% a year: each payment takes two months' interest, so the twelve payments pay the plan off.
			taskEdit=vmSummary.MoreOptionsEdit_Command.ExecuteAsync();
			Platform.MainLoop.Pump();
			vmEdit=(PaymentPlanModuleEditVM)NavigationManager.Inst.GetTopPage().BindingContext;
			(vmEdit.PaymentPlanTerms.APR,vmEdit.SelectedFrequency)=(12,(int)PayPlanFrequencyX.EveryOtherMonth);
			Platform.MainLoop.Run(vmEdit.SavePayPlan_Command.ExecuteAsync());
			Platform.MainLoop.Run(taskEdit);
			Assert.Equal(12,vmSummary.ModuleData.ListPayPlanChargesExpected.Count);
		}

		[Fact]
		public void NewPlan_SavedWithAnotherFrequency_KeepsThePaymentOfThatFrequency() {
			ODMobileApp.Start(container => container.Register<IPaymentPlans,PaymentPlans>());
			using var office=new OfficeServer($"http://localhost:{TestPlatform.FreePort()}/WebServiceMain");
			PersistentProperties.WebServiceMainURL=office.URL;
			office.SendCheckinLink("Pat","Lee");
			office.AddProduction(1,"Crown",1200);
			PritaVia.Shared.eClipboard.Common.PreferenceXamCache.Inst.CurPatNum=1;
			PritaVia.Shared.eClipboard.Common.PreferenceXamCache.Inst.CurUserNum=1;
			Injection.RegisterCaches(new DefCache());
			DynamicPaymentPlanModuleDataX moduleData=ODMobileApp.Run(Injection.Resolve<IPaymentPlans>().RefreshPaymentPlanModuleDataX(0));
			Page page=ViewManager.PaymentPlanClinicalVC.GetPrimaryPage(out PaymentPlanModuleListVM vm,null,false);
			PaymentPlanModuleListVM.PassModuleDataToViewModel(vm,1,moduleData);
			Platform.MainLoop.Run(NavigationManager.Inst.PushAsync(page,false));
			Task taskNew=vm.NewPaymentPlan_Command.ExecuteAsync();
			Platform.MainLoop.Pump();
			var vmEdit=(PaymentPlanModuleEditVM)NavigationManager.Inst.GetTopPage().BindingContext;
			Task taskProduction=vmEdit.ManageProduction_Command.ExecuteAsync();
			Platform.MainLoop.Pump();
			var vmProduction=(PaymentPlanModuleManagerProdVM)PopupNavigation.Instance.PopupStack.Last().BindingContext;
			// The single production entry is the crown, added to the plan as in the first test.
			vmProduction.ListProductionEntriesAll[0].AddToPlan=true;
			Platform.MainLoop.Run(vmProduction.CloseCommand.ExecuteAsync());
			Platform.MainLoop.Run(taskProduction);
			//Twelve payments at 12% APR, weekly as picked just before Save: $101.51 each (monthly would be $106.62).
			vmEdit.PaymentPlan.NumberOfPayments=12;
			vmEdit.PaymentPlanTerms.APR=12;
			vmEdit.SelectedFrequency=(int)PayPlanFrequencyX.Weekly;
			Platform.MainLoop.Run(vmEdit.SavePayPlan_Command.ExecuteAsync());
			Platform.MainLoop.Run(taskNew);
			// The office's stored terms are checked rather than the view model's, so the frequency
			// must have reached the saved plan.
			PaymentPlanTermsX terms=office.ListPayPlans.Single().PaymentPlanTerms;
			Assert.Equal(PayPlanFrequencyX.Weekly,terms.Frequency);
			// A weekly period at 12% APR is 12/52, about 0.23%, against 1% for a month.
			// Assert.Equal with a precision of 2 rounds both values to cents before comparing.
			Assert.Equal(101.51,(double)terms.PeriodPayment,2);
		}
	}
}
