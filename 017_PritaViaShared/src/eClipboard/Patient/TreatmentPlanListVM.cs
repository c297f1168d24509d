/*
 * View model for a list of treatment plans that works in two modes. In PDF mode, PassTpToViewModel
 * and PassTpsToViewModel fill it with plans that point at local PDF files. In module mode,
 * PassModuleDataToViewModel fills it from TreatmentPlanModuleDataX. Each fill step assigns
 * OnItemSelected, and on tablet or desktop some paths invoke it so the detail for a plan shows
 * beside the list. Removing a plan deletes its local file and clears the plan's mobile device
 * assignment. Pushing the page links the patient to the device for patient sessions, and popping
 * it clears storage and that link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using RenneRen;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Pages.Staff;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamPage(34), IdleSessionTracking(900, 30)]//15 mins max idle time
	public class TreatmentPlanListVM : ViewModelListBase<TreatmentPlanX>
	{
		/// <summary>
		/// Defaults to DateTime.Now until set, and is read by DateTimeSelected_Command.
		/// </summary>
		public DateTime SelectedDateTime {
			get { return GetBindableProperty(() => SelectedDateTime, DateTime.Now); }
			set { SetBindableProperty(() => SelectedDateTime, value); }
		}

		public IAsyncCommand<TreatmentPlanX> ItemSelected_Command {
			// Only assigns SelectedItem, inside the same reentrance block the other commands use.
			get { return SetCommandReentranceBlockAsync(() => ItemSelected_Command, async (TreatmentPlanX treatPlan) => {
				SelectedItem = treatPlan;
			}); }
		}

		public IAsyncCommand<string> RemoveTreatmentPlan {
			get {
				return SetCommandReentranceBlockAsync(() => RemoveTreatmentPlan, async (string path)
					=> {
						// The plan is matched by LocalPath, so the first entry with that path is
						// removed; no match shows a toast and removes nothing.
						var tp = ListItems.FirstOrDefault(x => x.LocalPath == path);
						if(tp == null) {
							Injection.Resolve<IToast>().ShowToastError("Error removing Treatment Plan.");
							return;
						}
						await RemoveTreatmentPlanHelper(tp);
					});
			}
		}

		public IAsyncCommand NewTreatPlan_Command {
			get {
				return SetCommandReentranceBlockAsync(() => NewTreatPlan_Command, async () => {
					// Starts from fresh module data for the current patient; after the edit page
					// returns, the editor's ModuleData replaces it.
					ModuleData = Injection.Resolve<ITreatmentPlan>().CreateNewTreatmentPlan(PreferenceXamCache.Inst.CurPatNum);
					TreatPlanModuleEditPlanVM modEditVM = new TreatPlanModuleEditPlanVM();
					await NavigationManager.Inst.PushAsync(new TreatPlanModuleEditPlanPage(modEditVM), true);
					ModuleData = modEditVM.ModuleData;
					// A missing selection or a TreatPlanNum of 0 means nothing was saved, so the
					// selection is cleared and the list is left as it was.
					if((ModuleData.TreatPlanXSelected?.TreatPlanNum ?? 0) == 0) {//TreatPlanNum is zero if it is a new, hypothetical treat plan
						ModuleData.TreatPlanXSelected = null;
						return;
					}
					// Otherwise the view model is refilled in module mode from the returned data,
					// and the saved plan is selected.
					PassModuleDataToViewModel(this, PreferenceXamCache.Inst.CurPatNum, ModuleData);
					RaisePropertyChanged(nameof(ListItems));
					SelectedItem = ModuleData.TreatPlanXSelected;
				});
			}
		}

		public IAsyncCommand DateTimeSelected_Command {
			get {
				return SetCommandReentranceBlockAsync(() => DateTimeSelected_Command, async () => {
					// The chosen date is applied only to the selected plan in the module.
					ModuleData.ListTreatPlans.ForEach((x)=> { if(x.TreatPlanNum == ModuleData.TreatPlanXSelected?.TreatPlanNum) { x.DateTP = SelectedDateTime; } });
					// TreatPlanXSelected is set as well, because it may be a separate object from
					// the matching list entry.
					if(ModuleData.TreatPlanXSelected != null) {
						ModuleData.TreatPlanXSelected.DateTP = SelectedDateTime;
						// On tablet or desktop, OnItemSelected runs again so the detail pane
						// reloads with the new date; on a phone only the data changes.
						if (Device.Idiom.In(TargetIdiom.Tablet, TargetIdiom.Desktop)) {
							await OnItemSelected?.Invoke(ModuleData.TreatPlanXSelected);
							RaisePropertyChanged(nameof(ListItems));
						}
					}
				});
			}
		}

		public IAsyncCommand ViewPDFs_Command {
			get {
				return SetCommandReentranceBlockAsync(() => ViewPDFs_Command, async () => {
					if (ModuleData == null) {
						Injection.Resolve<IToast>().ShowToastError("No treatment plans in Module. " +
							"This can happen if the Miscellaneous Tab has Treatment Plans, " +
							"and the Note Bodies for those tables are too big to fit in the Module");
						return;
					}
					var listSaveTPs = ModuleData.ListTreatPlans
						.FindAll(x => x.TPStatus == TreatPlanStatusX.Saved);
					if (listSaveTPs.IsNullOrEmpty()) {
						Injection.Resolve<IToast>().ShowToastError("No saved treatment plans.");
						return;
					}
					// Only the first saved plan's PDF is generated up front; the rest are appended
					// as they are. With 3 saved plans, one request carries 1 plan and the page
					// still lists 3, the other two going through OnItemSelected when chosen.
					var listRest = listSaveTPs.Skip(1).ToList();
					var listPdf = await Injection.Resolve<ITreatmentPlan>().GetTreatmentPlanPDFS(PreferenceXamCache.Inst.CurPatNum, listSaveTPs.Take(1).ToList());
					listPdf.AddRange(listRest);
					// The treatment plan view model is filled before the page is pushed, so the
					// list is populated when it appears.
					var page = ViewManager.TreatmentPlanVC.GetPrimaryPage(out var vm);
					await PassTpsToViewModel(vm, listPdf);
					await NavigationManager.Inst.PushAsync(page, false);
				});
			}
		}

		public bool IsModule { get; set; }//This is set by the Module (Work Sheet page). This means that the TreatmentPlanListPage has been set to the module.
		public TreatmentPlanModuleDataX ModuleData { get; set; }
		public long PatNum { get; set; } //need to store for the ViewPDFs command in module
		
		
		/// <summary>
		/// Adds one PDF plan to the treatment plan page. If the page is not open, it is created,
		/// given the patient, and made the detail page.
		/// </summary>
		public static async Task PassTpToViewModel(long patNum, string heading, string localPath, long treatPlanNum, bool hasPracticeSig,DateTime tpDate) {
			bool wasTpOpen = ViewManager.TreatmentPlanVC.IsOpen(out var page, out var vm);
			if(!wasTpOpen) {
				page= ViewManager.TreatmentPlanVC.GetPrimaryPage(out vm);
				vm.PatNum = patNum;
				NavigationManager.Inst.SetDetailPage(page);
			}
			// On tablet or desktop, the new item is selected when the list is empty, so the first
			// plan to arrive is shown.
			bool wasItemSelected = (Device.Idiom.In(TargetIdiom.Tablet, TargetIdiom.Desktop) && (vm.ListItems == null || !vm.ListItems.Any()));
			// An entry with the same TreatPlanNum is replaced: its old file is deleted, and the
			// new item takes over its selection state.
			if(vm.ListItems != null 
				&& vm.ListItems.Count > 0 
				&& vm.ListItems.Any(x => x.TreatPlanNum == treatPlanNum)) {
				var tp = vm.ListItems.FirstOrDefault(x => x.TreatPlanNum == treatPlanNum);
				vm.ListItems.Remove(tp);
				await StorageManager.TryRemoveFile(tp.LocalPath);
				wasItemSelected = vm.WasItemSelected(tp);
			}

			vm.AddItem(new TreatmentPlanX() {
				Heading = heading,
				LocalPath = localPath,
				TreatPlanNum = treatPlanNum,
				HasPracticeSig = hasPracticeSig,
				TreatPlanDate = tpDate,
			}, wasItemSelected);
		}

		/// <summary>
		/// Clears the list, installs a selection handler that fetches PDFs on demand, then adds a
		/// copy of each given plan without selecting it.
		/// </summary>
		public static async Task PassTpsToViewModel(TreatmentPlanListVM vm, List<TreatmentPlanX> listTreatmentPlans) {
			vm.ListItems.Clear();
			vm.OnItemSelected = async (treatPlan) => {
				if(treatPlan == null) {
					Injection.Resolve<IToast>().ShowToastError("No treat plan selected.");
					return;
				}
				// A plan that already has a local path opens directly, with no server call.
				if(!string.IsNullOrEmpty(treatPlan.LocalPath)) {
					//page is already open, just select it.
					await ViewManager.TreatmentPlanVC.OpenSecondaryPage(treatPlan);
					return;
				}
				await vm.ShowLoadingPage("Getting Treat Plan PDF...");
				var error = "";
				// RunWebMethod returning false means the fetch failed. Each handler stores its
				// message in error, which is shown after the loading page is hidden.
				if(!await ConnectionManager.Inst.RunWebMethod(
					async () => {
						var listTreatPlanPdfs = await Injection.Resolve<ITreatmentPlan>().GetTreatmentPlanPDFS(PreferenceXamCache.Inst.CurPatNum, new List<TreatmentPlanX>() { treatPlan });
						// The fetched plan replaces the lambda's treatPlan, so the opened page
						// gets the copy that carries the PDF path.
						treatPlan = listTreatPlanPdfs?.FirstOrDefault();
					},
					(WebException e) => {
						return Task.FromResult(error = $"Error while attempting to generate treatment plan PDF: {e.Message}");
					},
					(XamException e) => {
						return Task.FromResult(error = e.Message);
					},
					(Exception e) => {
						return Task.FromResult(error = $"Error while attempting to generate treatment plan PDF: {e.Message}");
					},
				true)) {
					await vm.HideLoadingPage();
					Injection.Resolve<IToast>().ShowToastError(error);
					return;
				}
				await ViewManager.TreatmentPlanVC.OpenSecondaryPage(treatPlan);
				await vm.HideLoadingPage();
			};
			listTreatmentPlans.ForEach((x) => {
				//we cannot pass the tp path on directly because it is a pdf.  We pass a new object with the local path of the object instead.  Gets the treatment plans together
				vm.AddItem(new TreatmentPlanX() {
					Heading=x.Heading,
					LocalPath=x.LocalPath,
					TreatPlanNum=x.TreatPlanNum,
					HasPracticeSig=x.HasPracticeSig,
					TreatPlanDate=x.TreatPlanDate
				}, false);
			});
		}

		/// <summary>
		/// Switches the view model to module mode and adds the module's plans as they are, not as
		/// copies.
		/// </summary>
		public static void PassModuleDataToViewModel(TreatmentPlanListVM vm, long patNum, TreatmentPlanModuleDataX moduleData) {
			vm.PatNum = patNum;
			vm.ListItems.Clear();
			vm.ModuleData = moduleData;
			vm.IsModule = true;
			vm.OnItemSelected = async (treatPlan) => {
				// A null plan keeps the previous selection but still requests module data for it.
				if(treatPlan != null) {
					vm.ModuleData.TreatPlanXSelected = treatPlan;
				}
				// The result goes into the captured moduleData parameter; vm.ModuleData is not
				// replaced here.
				moduleData = await Injection.Resolve<ITreatmentPlan>().GetModuleData(PreferenceXamCache.Inst.CurPatNum, treatPlan);
				// Makes the clinical view controller build a TreatPlanModuleSummaryVM for the
				// secondary page it opens next.
				ViewManager.TreatmentPlanClinicalVC.CreateVM2Override = () => new TreatPlanModuleSummaryVM();
				await ViewManager.TreatmentPlanClinicalVC.OpenSecondaryPage(treatPlan);
			};
			moduleData.ListTreatPlans.ForEach((x) => {
				vm.AddItem(x, false);
			});
			// This runs after the items are added, so on a tablet or desktop it shows the selected
			// plan, or else the first, beside the list once the module has plans.
			if(Device.Idiom.In(TargetIdiom.Tablet, TargetIdiom.Desktop) && (vm.ListItems != null && vm.ListItems.Count > 0)) {
				vm.OnItemSelected.Invoke(moduleData?.TreatPlanXSelected ?? vm.ListItems.ElementAt(0));
			}
		}

		/// <summary>
		/// Removes the plan from the list and deletes its file. It clears the device assignment for
		/// this plan number without waiting, so removal does not block on the server.
		/// </summary>
		public async Task RemoveTreatmentPlanHelper(TreatmentPlanX treatPlan,bool doReSelect=true) {
			ListItems.Remove(treatPlan);
			await StorageManager.TryRemoveFile(treatPlan.LocalPath);
			TaskEx.FireAndForget(ViewManager.TrySetTreatmentPlanMobileAppDevice(0, treatPlan.TreatPlanNum));
			if(!doReSelect) {
				return;
			}
			// Checked after the removal: if the removed plan was selected and others remain, the
			// first is selected. If the list is now empty on a tablet, a placeholder with an empty
			// LocalPath is selected so the detail pane shows nothing.
			if(WasItemSelected(treatPlan) && ListItems.Count > 0) {
				SelectedItem = ListItems.ElementAt(0);
			}
			else if(ListItems.Count == 0 && IsRunningOnTablet) {
				SelectedItem = new TreatmentPlanX() { LocalPath = "" };
			}
		}

		/// <summary>
		/// Does nothing when the plan number is not in the list; otherwise it removes the plan,
		/// reselects as above, and shows a long toast with the plan's heading.
		/// </summary>
		public async Task TryRemoveTreatmentPlan(long treatPlanNum) {
			var tpX = ListItems.FirstOrDefault(x => x.TreatPlanNum == treatPlanNum);
			if(tpX == null) {
				return;
			}
			await RemoveTreatmentPlanHelper(tpX);
			Injection.Resolve<IToast>().ShowToastError("Treatment Plan is no longer available: " + tpX.Heading, ToastLength.Long);
		}

		/// <summary>
		/// For patient sessions, tells the server that this device holds PatNum; each kind of
		/// failure shows its own alert.
		/// </summary>
		public async override Task OnPagePushed() {
			if(Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn(false)) {
				return;//they are logged in as a staff person, just show the function buttons
			}
			await ConnectionManager.Inst.RunWebMethod(async () => {
				await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(PatNum);
			},
			async (webEx) => {
				await DisplayAlert("Error", "A connection error occurred while setting the device's patient. Make sure your device is connected to the Internet.", "OK");
			},
			async (xamEx) => {
				await DisplayAlert("Error", xamEx.Message, "OK");
			},
			async (ex) => {
				await DisplayAlert("Error", "An unknown error occurred while setting the device's patient.", "OK");
			},
			true);
		}

		public async override Task OnPagePopped() {
			if(!Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn(false)) {//they are logged in as a patient, do a normal sign out
				// Both cleanups run at the same time, and each swallows its own exceptions, so one
				// failing does not stop the other or the pop.
				await Task.WhenAll(
					ODException.SwallowAnyException(async () => await StorageManager.ClearDirectory())
#pragma warning disable VSTHRD103 // Call async methods when in an async method
					, ODException.SwallowAnyException(() => Injection.Resolve<ICheckinStart>().ClearPatientFromDevice())
#pragma warning restore VSTHRD103 // Call async methods when in an async method
				);
			}
		}
	}
}
