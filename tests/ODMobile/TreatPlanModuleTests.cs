using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Pages.Staff;
using Rg.Plugins.Popup.Services;
using RenneRen;
using Xamarin.Forms;
using Xunit;

namespace Tests.ODMobile {
	public class TreatPlanModuleTests {
		[Fact]
		public void EditPlan_AddsAProcedure_ChangesItsPriority_AndSaves() {
			ODMobileApp.Start(container => container.Register<ITreatmentPlan,TreatmentPlanDemo>());
			PreferenceXamCache.Inst.CurPatNum=15;
			ITreatmentPlan treatmentPlan=Injection.Resolve<ITreatmentPlan>();
			//The plan list loads the module for the plan chosen, then opens the edit page on it.
			TreatmentPlanX planInactive=ODMobileApp.Run(treatmentPlan.GetModuleData(15,null)).ListTreatPlans.First(x => x.TPStatus==TreatPlanStatusX.Inactive);
			ODMobileApp.Run(treatmentPlan.GetModuleData(15,planInactive));
			TreatPlanModuleEditPlanVM vm=new TreatPlanModuleEditPlanVM();
			// Not awaited: Pump runs the push until the page shows.
			NavigationManager.Inst.PushAsync(new TreatPlanModuleEditPlanPage(vm));
			Platform.MainLoop.Pump();
			// The inactive plan starts with no procedures.
			Assert.Empty(vm.ListProcsPriority);
			//Add a procedure: the popup lists the patient's procedures, the plan takes those ticked when it closes.
			Task taskManage=vm.ManageProcCommand.ExecuteAsync();
			Platform.MainLoop.Pump();
			TreatPlanModuleEditPlanAddProcVM vmAdd=(TreatPlanModuleEditPlanAddProcVM)PopupNavigation.Instance.PopupStack.Last().BindingContext;
			vmAdd.ListProcsToAdd.First(x => x.Proc.ProcCode=="D2703").AddToPlan=true;
			// Only the ticked procedure is taken when the popup closes.
			Platform.MainLoop.Run(vmAdd.CloseCommand.ExecuteAsync());
			Platform.MainLoop.Run(taskManage);
			TreatPlanModuleEditPlanVM.ProcToPriority row=Assert.Single(vm.ListProcsPriority);
			Assert.Equal("D2703",row.Proc.ProcCode);
			// A procedure added without a priority shows as "None".
			Assert.Equal("None",row.Def.ItemName);
			//Change its priority, then save the plan.
			Platform.MainLoop.Run(row.ManageProcPriorityCommand.ExecuteAsync(row.ListDefXs.First(x => x.ItemName=="Next")));
			Assert.Equal("Next",Assert.Single(vm.ListProcsPriority).Def.ItemName);
			Platform.MainLoop.Run(vm.SaveTreatPlan_Command.ExecuteAsync());
			// Reloaded from the service to check that the save stored both the procedure and its
			// priority.
			TreatmentPlanModuleDataX dataSaved=ODMobileApp.Run(treatmentPlan.GetModuleData(15,planInactive));
			Assert.Equal("D2703",Assert.Single(dataSaved.ListActiveProcForTP).ProcCode);
			Assert.Equal(1,Assert.Single(dataSaved.ListActiveTreatPlanAttaches).Priority);
		}
	}
}
