/*
 * Tests the treatment plan module: editing a plan through the demo treatment plan service, and the
 * plan list on a tablet. The edit test adds a procedure through the add-procedure popup, changes
 * its priority and saves. It then reloads the module data to check what was stored. The tablet
 * test checks that the list's first plan is the one shown beside the list. Both set the current
 * patient to 15 before any module data is read.
 */
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Pages.Staff;
using Rg.Plugins.Popup.Services;
using RenneRen;
using Xamarin.Forms;
using Xunit;
using ViewManager = PritaVia.Shared.eClipboard.ViewManager;

namespace Tests.ODMobile {
	public class TreatPlanModuleTests {
		[Fact]
		public void EditPlan_AddsAProcedure_ChangesItsPriority_AndSaves() {
			// Only ITreatmentPlan is registered, and the saved data is read back through the same
			// resolved service.
			ODMobileApp.Start(container => container.Register<ITreatmentPlan,TreatmentPlanDemo>());
			PreferenceXamCache.Inst.CurPatNum=15;
			ITreatmentPlan treatmentPlan=Injection.Resolve<ITreatmentPlan>();
			//The plan list loads the module for the plan chosen, then opens the edit page on it.
			TreatmentPlanX planInactive=ODMobileApp.Run(treatmentPlan.GetModuleData(15,null)).ListTreatPlans.First(x => x.TPStatus==TreatPlanStatusX.Inactive);
			// Its result is not kept, and the edit view model built next is given no plan.
			ODMobileApp.Run(treatmentPlan.GetModuleData(15,planInactive));
			TreatPlanModuleEditPlanVM vm=new TreatPlanModuleEditPlanVM();
			NavigationManager.Inst.PushAsync(new TreatPlanModuleEditPlanPage(vm));
			Platform.MainLoop.Pump();
			// Before any edit the plan has no procedure rows.
			Assert.Empty(vm.ListProcsPriority);
			//Add a procedure: the popup lists the patient's procedures, the plan takes those ticked when it closes.
			Task taskManage=vm.ManageProcCommand.ExecuteAsync();
			Platform.MainLoop.Pump();
			// The add popup is taken from the top of the popup stack.
			TreatPlanModuleEditPlanAddProcVM vmAdd=(TreatPlanModuleEditPlanAddProcVM)PopupNavigation.Instance.PopupStack.Last().BindingContext;
			vmAdd.ListProcsToAdd.First(x => x.Proc.ProcCode=="D2703").AddToPlan=true;
			Platform.MainLoop.Run(vmAdd.CloseCommand.ExecuteAsync());
			Platform.MainLoop.Run(taskManage);
			TreatPlanModuleEditPlanVM.ProcToPriority row=Assert.Single(vm.ListProcsPriority);
			Assert.Equal("D2703",row.Proc.ProcCode);
			// A procedure just added has the priority named None.
			Assert.Equal("None",row.Def.ItemName);
			//Change its priority, then save the plan.
			Platform.MainLoop.Run(row.ManageProcPriorityCommand.ExecuteAsync(row.ListDefXs.First(x => x.ItemName=="Next")));
			Assert.Equal("Next",Assert.Single(vm.ListProcsPriority).Def.ItemName);
			Platform.MainLoop.Run(vm.SaveTreatPlan_Command.ExecuteAsync());
			// Reloading the same plan shows what the save stored: one procedure, D2703, and one
			// attach whose Priority is 1.
			TreatmentPlanModuleDataX dataSaved=ODMobileApp.Run(treatmentPlan.GetModuleData(15,planInactive));
			Assert.Equal("D2703",Assert.Single(dataSaved.ListActiveProcForTP).ProcCode);
			Assert.Equal(1,Assert.Single(dataSaved.ListActiveTreatPlanAttaches).Priority);
		}

		[Fact]
		public void PlanList_OnATablet_ShowsTheFirstPlanBesideTheList() {
			ODMobileApp.Start(container => new InjectionWeb().Register(true,container));
			// Set before GetPrimaryPage, so the page is built for a tablet.
			Device.SetIdiom(TargetIdiom.Tablet);
			PreferenceXamCache.Inst.CurPatNum=15;
			//As the patient's Treatment Plans action opens the module's plan list.
			TreatmentPlanModuleDataX moduleData=ODMobileApp.Run(Injection.Resolve<ITreatmentPlan>().GetModuleData(15,null));
			// The secondary view model is supplied here as a summary, so GetSecondaryContext can
			// return one.
			ViewManager.TreatmentPlanClinicalVC.CreateVM2Override=() => new TreatPlanModuleSummaryVM();
			Page page=ViewManager.TreatmentPlanClinicalVC.GetPrimaryPage(out TreatmentPlanListVM vm);
			// The module data reaches the list view model before the push.
			TreatmentPlanListVM.PassModuleDataToViewModel(vm,15,moduleData);
			Platform.MainLoop.Run(NavigationManager.Inst.PushAsync(page,false));
			Assert.True(ViewManager.TreatmentPlanClinicalVC.GetSecondaryContext(out Page _,out TreatPlanModuleSummaryVM vmSummary));
			// The summary must be on the first plan of the list; the null-conditional lets a
			// missing selection fail the assertion instead of throwing.
			Assert.Equal(vm.ListItems[0].TreatPlanNum,vmSummary.SelectedItem?.TreatPlanNum);
		}
	}
}
