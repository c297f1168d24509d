using System;
using System.Linq;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.Pages.Common;
using PritaVia.Shared.Pages.Staff;
using RenneRen;
using Xamarin.Forms;
using Xunit;
using ViewManager = PritaVia.Shared.eClipboard.ViewManager;

namespace Tests.ODMobile {
	public class PatientActionsTests {
		///<summary>The view model of a page that shows the patient's images, as the file list's gives its page.</summary>
		[XamPage((int)MADPageX.Files,IsClinical=true)]
		private class ImagesVM : ViewModelBase { }

		[Fact]
		public void BubbleActions_LeaveOutThePageShown_AndTreatmentPlansOpensThePatientsPlans_APlanShowsItsSummary() {
			ODMobileApp.Start(container => new InjectionWeb().Register(true,container));
			//A clinician signed in (user, PIN, not expired), as the clinical login leaves it in the user's cache.
			PritaVia.Shared.eClipboard.Common.PreferenceXamCache.Inst.CurUserNum=1;
			PritaVia.Shared.eClipboard.Common.PreferenceXamCache.Inst.Pin="1234";
			PritaVia.Shared.eClipboard.Common.PreferenceXamCache.Inst.CurUserPINExpirey=DateTime.Now.AddMinutes(5);
			PatientX patient=new PatientX { PatNum=15,FName="John",LName="Smith" };
			PritaVia.Shared.PreferenceXamCache.Inst.CurPatNum=patient.PatNum;
			//The bubble's flyout on the patient's images: every action but Images.
			ContentPage pageImages=new ContentPage { BindingContext=new ImagesVM() };
			var flyout=new PatientSelectedActionsFlyoutView(patient,pageImages);
			var vm=(PatientSelectedBubbleActionsVM)flyout.BindingContext;
			Assert.Equal(new[] { "Home","Medical Info","Perio Charts","Exam Sheets","Treatment Plans","Payment Plans","Deselect Patient" },
				vm.ActionItems.Select(x => x.ActionText));
			//Treatment Plans: the clinician home, and over it the patient's plans from the treatment plan module.
			Platform.MainLoop.Run(vm.ActionItems.Single(x => x.ActionText=="Treatment Plans").ActionCommand.ExecuteAsync());
			Assert.True(ViewManager.TreatmentPlanClinicalVC.IsOpen(out Page _,out TreatmentPlanListVM vmPlans));
			Assert.Equal(patient.PatNum,vmPlans.PatNum);
			Assert.NotEmpty(vmPlans.ModuleData.ListTreatPlans);
			Assert.IsType<ClinicianHomePage>(NavigationManager.Inst.GetNavigationPage().RootPage);
			//View a plan: its summary, the plan's procedures by priority.
			TreatmentPlanX plan=vmPlans.ModuleData.ListTreatPlans.First(x => x.TPStatus==TreatPlanStatusX.Active);
			Platform.MainLoop.Run(vmPlans.OnItemSelected(plan));
			Assert.True(ViewManager.TreatmentPlanClinicalVC.GetSecondaryContext(out Page _,out TreatPlanModuleSummaryVM vmSummary));
			Assert.Equal(plan.TreatPlanNum,vmSummary.SelectedItem.TreatPlanNum);
			Assert.Equal(2,vmSummary.ListGroupedTPRows.Count);//its two priorities
		}
	}
}
