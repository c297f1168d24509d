/*
 * The tests drive the staff app's patient search and patient view through their view models,
 * running each async step to completion on the test main loop. OpenPatient is the shared path. It
 * registers the demo patient service and caches, pushes the search page, runs the search and
 * selects its single hit. It then returns the view model of the page beside the list. One test
 * edits and saves the patient. The other loads two eRx clinicians and picks one in a popup to open
 * eRx.
 */
using System.Collections.Generic;
using System.Linq;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;
using Rg.Plugins.Popup.Services;
using Tests.ODMobile;
using Xamarin.Forms;
using Xunit;

namespace Tests.Staff {
	///<summary>The staff app's patients tab (demo services): search, view, edit; and eRx from the patient.</summary>
	public class PatientTests {
		/// <summary>
		/// Precondition: the search must yield exactly one patient, and that patient's last name
		/// must be lName, or the first assert fails.
		/// </summary>
		private static PatientViewVM OpenPatient(string searchText,string lName) {
			ODMobileApp.Start(container => container.Register<IPatientInfo,PatientInfoDemo>());
			Injection.RegisterCaches(new MobileCacheX { IsErxEnabled=true,IsCurUserEmployee=true,UserCur=new UserOdX() });
			//As the master page's Patients tab: the search list beside the patient's view.
			Page page=PritaVia.Shared.eClipboard.ViewManager.PatientSearchVC.GetPrimaryPage(out PatientSearchVM vm);
			Platform.MainLoop.Run(NavigationManager.Inst.PushAsync(page));
			//Typing into the search bar starts the search.
			vm.SearchText=searchText;
			// Setting SearchText only starts SearchTaskCur, so ListItems is read after that task
			// finishes; reading it earlier could see an empty or stale list.
			Platform.MainLoop.Run(vm.SearchTaskCur);
			Assert.Equal(new[] { lName },vm.ListItems.Select(x => x.LName));
			vm.SelectedItem=vm.ListItems[0];
			// Pump lets the selection's handlers run, so the secondary view model already holds
			// the chosen patient when it is fetched.
			Platform.MainLoop.Pump();
			PritaVia.Shared.eClipboard.ViewManager.PatientSearchVC.GetSecondaryContext(out _,out PatientViewVM vmPatient);
			// Assert.Same checks that the view shows the very list item that was selected, not an
			// equal copy.
			Assert.Same(vm.ListItems[0],vmPatient.SelectedItem);
			return vmPatient;
		}

		[Fact]
		public void Patient_SearchedByName_Viewed_AndAnEditIsSavedOntoThePatient() {
			PatientViewVM vmPatient=OpenPatient("jon","Jones");
			Platform.MainLoop.Run(vmPatient.EditPatientCommand.ExecuteAsync());
			PatientEditVM vmEdit=(PatientEditVM)NavigationManager.Inst.GetTopPage().BindingContext;
			vmEdit.Patient.WirelessPhone="5035550123";
			// The edit works on its own patient: the viewed patient keeps a null phone until the
			// save runs.
			Assert.Null(vmPatient.SelectedItem.WirelessPhone);
			Platform.MainLoop.Run(vmEdit.SaveCommand.ExecuteAsync());
			Assert.Equal("5035550123",vmPatient.SelectedItem.WirelessPhone);
			// Saving also leaves the edit page, so the page on top is no longer bound to the edit
			// view model.
			Assert.IsNotType<PatientEditVM>(NavigationManager.Inst.GetTopPage().BindingContext);
		}

		[Fact]
		public void Erx_AnEmployeeChoosesTheErxClinician_WhoseNumberOpensErx() {
			PatientViewVM vmPatient=OpenPatient("smi","Smith");
			ProviderCache cacheProviders=new ProviderCache();
			MobileCacheResultX result=new MobileCacheResultX { MobileCache=new MobileCacheX() };
			// The cache holds two providers, numbers 5 and 6, and both are marked as eRx
			// clinicians.
			result.ListSignalXs.Add(new SignalX { SignalType=SignalType.Provider,ListPrimaryKeys=new List<long> { 5,6 },ListTags=new List<XamModel> {
				new ProviderX { ProvNum=5,FName="Ann",LName="Lee",IsErxClinician=true },new ProviderX { ProvNum=6,FName="Bob",LName="Ray",IsErxClinician=true } } });
			cacheProviders.Init(result);
			Injection.RegisterCaches(cacheProviders);
			// The command is not awaited here because it waits on the provider popup. Pumping
			// shows the popup, and choosing provider 6 lets taskErx finish.
			var taskErx=vmPatient.ErxTappedCommand.ExecuteAsync();
			Platform.MainLoop.Pump();
			ProviderSelectVM vmSelect=(ProviderSelectVM)PopupNavigation.Instance.PopupStack.Last().BindingContext;
			Platform.MainLoop.Run(vmSelect.ItemSelectedCommand.ExecuteAsync(vmSelect.FilteredListProviders.First(x => x.ProvNum==6)));
			Platform.MainLoop.Run(taskErx);
			ErxViewVM vmErx=(ErxViewVM)NavigationManager.Inst.GetTopPage().BindingContext;
			// The chosen provider's number 6 reaches the eRx view as ProvNumOverride, while the
			// demo mode adds its error.
			Assert.Equal(6,vmErx.ProvNumOverride);
			Assert.Equal("Smith",vmErx.Patient.LName);
			Assert.Contains("Cannot access eRx in Demo mode. Sorry!",vmErx.Errors);
		}
	}
}
