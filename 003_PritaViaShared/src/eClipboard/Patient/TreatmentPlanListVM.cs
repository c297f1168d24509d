/*
 * Lists a patient's treatment plans on the device in one of two modes. In module mode,
 * PassModuleDataToViewModel fills the list from a TreatmentPlanModuleDataX. In PDF mode,
 * PassTpsToViewModel or PassTpToViewModel fills it with plans that may have a local PDF path. Each
 * Pass method installs its own OnItemSelected handler, so whichever one ran last decides what
 * opening an item does. Removing a plan drops it from the list, deletes its local file and resets
 * its device link. When no clinical user is logged in, the page's push and pop set and then clear
 * the patient on the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Pages.Staff;
using System.Net;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamPage(34, false)]
	[IdleSessionTracking(900, 30)]
	public class TreatmentPlanListVM : ViewModelListBase<TreatmentPlanX>
	{
		/// <summary>
		/// Only PassModuleDataToViewModel sets this to true, and nothing here sets it back to
		/// false.
		/// </summary>
		public bool IsModule { get; set; } = false;
		public DateTime SelectedDateTime
		{
			// DateTime.Now is passed as the default value for a property that has not been set
			// yet.
			get => GetBindableProperty(() => SelectedDateTime, DateTime.Now);
			set => SetBindableProperty(() => SelectedDateTime, value);
		}
		public IAsyncCommand<string> RemoveTreatmentPlan => SetCommandReentranceBlockAsync(() => RemoveTreatmentPlan, async (path) =>
		{
			// Items are matched by the command's path parameter, so a plan with a duplicate path
			// only removes the first match. A path with no match shows an error toast instead.
			var tp = ListItems.FirstOrDefault(x => x.LocalPath == path);
			if (tp == null)
			{
				Injection.Resolve<IToast>().ShowToastError("Error removing Treatment Plan.");
				return;
			}
			await RemoveTreatmentPlanHelper(tp);
		});
		public IAsyncCommand NewTreatPlan_Command => SetCommandReentranceBlockAsync(() => NewTreatPlan_Command, async () =>
		{
			ModuleData = Injection.Resolve<ITreatmentPlan>().CreateNewTreatmentPlan(PreferenceXamCache.Inst.CurPatNum);
			var pageVM = new TreatPlanModuleEditPlanVM();
			// ModuleData is replaced afterwards with whatever the edit page's view model holds
			// once this await completes.
			await NavigationManager.Inst.PushAsync(new TreatPlanModuleEditPlanPage(pageVM), true);
			ModuleData = pageVM.ModuleData;
			// A null selection or a TreatPlanNum of 0 counts as no new plan, so the selection is
			// cleared and the list is not rebuilt.
			if ((ModuleData.TreatPlanXSelected?.TreatPlanNum ?? 0) == 0)
			{
				ModuleData.TreatPlanXSelected = null;
				SelectedItem = null;
				return;
			}
			// Rebuilds this list from the edited data. This also reinstalls the module-mode
			// OnItemSelected handler.
			PassModuleDataToViewModel(this, PreferenceXamCache.Inst.CurPatNum, ModuleData);
			SelectedItem = ModuleData.TreatPlanXSelected;
		});
		public IAsyncCommand DateTimeSelected_Command => SetCommandReentranceBlockAsync(() => DateTimeSelected_Command, async () =>
		{
			// Only the selected plan takes the picked date.
			ModuleData.ListTreatPlans.Where(x => x.TreatPlanNum == ModuleData.TreatPlanXSelected?.TreatPlanNum).ToList().ForEach(x => x.DateTP = SelectedDateTime);
			if (ModuleData.TreatPlanXSelected != null)
			{
				// The selected object is set as well, because it may be a different instance from
				// the list entry updated above.
				ModuleData.TreatPlanXSelected.DateTP = SelectedDateTime;
				if (Device.Idiom.In(TargetIdiom.Desktop, TargetIdiom.TV))
				{
					// On desktop and TV, the handler is run again so the opened plan is reloaded
					// with the new date.
					await OnItemSelected?.Invoke(ModuleData.TreatPlanXSelected);
					RaisePropertyChanged(nameof(ListItems));
				}
			}
		});
		public IAsyncCommand ViewPDFs_Command => SetCommandReentranceBlockAsync(() => ViewPDFs_Command, async () =>
		{
			var listAll = ModuleData.ListTreatPlans.FindAll(x => x.TPStatus == TreatPlanStatusX.Saved);
			if (listAll.IsNullOrEmpty())
			{
				Injection.Resolve<IToast>().ShowToastError("No saved treatment plans.");
				return;
			}
			// For example, with saved plans A, B and C, only A is sent for a PDF, and the result
			// is followed by B and C unchanged. Plans without a LocalPath get their PDF when they
			// are selected.
			var listSavedExceptFirst = listAll.Skip(1).ToList();
			// PDF may already be available to the staff module for the first tp if they just finished editing then hit that they want to view PDFs right now. If not then the patient module will generate the PDF.
			var listSavedFirst = await Injection.Resolve<ITreatmentPlan>().GetTreatmentPlanPDFS(PreferenceXamCache.Inst.CurPatNum, listAll.Take(1).ToList());
			listSavedFirst.AddRange(listSavedExceptFirst);
			var page = ViewManager.TreatmentPlanVC.GetPrimaryPage(out var vm, null, false);
			await PassTpsToViewModel(vm, listSavedFirst);
			await NavigationManager.Inst.PushAsync(page, false);
		});
		public TreatmentPlanModuleDataX ModuleData { get; set; }
		public long PatNum { get; set; }
		public async Task PassTpToViewModel(string heading, string localPath, long treatPlanNum, bool hasPracticeSig, DateTime tpDate)
		{
			// Auto-selection is only done on desktop or TV when the list starts empty.
			bool doSelectItem = Device.Idiom.In(TargetIdiom.Desktop, TargetIdiom.TV) && (ListItems == null || ListItems.Count == 0);

			if (ListItems != null && ListItems.Count > 0 && ListItems.Any(x => x.TreatPlanNum == treatPlanNum))
			{
				var treatPlan = ListItems.FirstOrDefault(x => x.TreatPlanNum == treatPlanNum);
				ListItems.Remove(treatPlan);
				await StorageManager.TryRemoveFile(treatPlan.LocalPath);
				// Replacing an existing plan overrides the check above. The new item is selected
				// exactly when the removed one was selected, on any idiom.
				doSelectItem = WasItemSelected(treatPlan);
			}
			AddItem(new TreatmentPlanX
			{
				Heading = heading,
				LocalPath = localPath,
				TreatPlanNum = treatPlanNum,
				HasPracticeSig = hasPracticeSig,
				TreatPlanDate = tpDate
			}, doSelectItem);
		}
		public static async Task PassTpsToViewModel(TreatmentPlanListVM vm, List<TreatmentPlanX> listTreatmentPlans)
		{
			bool doSelectItem = Device.Idiom.In(TargetIdiom.Desktop, TargetIdiom.TV) && (vm.ListItems == null || vm.ListItems.Count == 0);
			// The list is rebuilt from scratch, so earlier items are dropped before the new
			// handler is installed.
			vm.ListItems.Clear();
			// There are three paths: a null plan shows a toast, a plan with a LocalPath opens
			// directly, and any other plan has its PDF generated first behind a loading page.
			vm.OnItemSelected = async (treatPlan) =>
			{
				if (treatPlan == null)
				{
					Injection.Resolve<IToast>().ShowToastError("No treat plan selected.");
					return;
				}
				if (!string.IsNullOrEmpty(treatPlan.LocalPath))
				{
					await ViewManager.TreatmentPlanVC.OpenSecondaryPage(treatPlan, false);
					return;
				}
				await vm.ShowLoadingPage("Loading treatment plan PDF...");
				// Whichever error handler runs fills this message, which is shown only when
				// RunWebMethod returns false.
				string error = "";
				if (!await ConnectionManager.Inst.RunWebMethod(async () =>
				{
					var listTps = await Injection.Resolve<ITreatmentPlan>().GetTreatmentPlanPDFS(PreferenceXamCache.Inst.CurPatNum, new List<TreatmentPlanX>() { treatPlan });
					// The plan is replaced by the first returned plan, which is the one carrying
					// the generated PDF.
					treatPlan = listTps?.FirstOrDefault();
				}, async (WebException e) => error = $"Error while attempting to generate treatment plan PDF: {e.Message}", async (XamException e) => error = e.Message, async (e) => error = $"Error while attempting to generate treatment plan PDF: {e.Message}"))
				{
					await vm.HideLoadingPage();
					Injection.Resolve<IToast>().ShowToastError(error);
					return;
				}
				await ViewManager.TreatmentPlanVC.OpenSecondaryPage(treatPlan, false);
				await vm.HideLoadingPage();
			};
			listTreatmentPlans.ForEach(x =>
			{
				// Only these five fields are copied into fresh objects. AddItem is given false, so
				// nothing is auto-selected here.
				vm.AddItem(new TreatmentPlanX
				{
					Heading = x.Heading,
					LocalPath = x.LocalPath,
					TreatPlanNum = x.TreatPlanNum,
					HasPracticeSig = x.HasPracticeSig,
					TreatPlanDate = x.TreatPlanDate
				}, false);
			});
		}
		public static void PassModuleDataToViewModel(TreatmentPlanListVM vm, long patNum, TreatmentPlanModuleDataX moduleData)
		{
			vm.PatNum = patNum;
			vm.ListItems.Clear();
			vm.ModuleData = moduleData;
			vm.IsModule = true;
			vm.OnItemSelected = async (treatPlan) =>
			{
				// A null argument leaves the previous selection in place.
				if (treatPlan != null)
				{
					vm.ModuleData.TreatPlanXSelected = treatPlan;
				}
				// The result goes into the captured moduleData variable, not into vm.ModuleData.
				moduleData = await Injection.Resolve<ITreatmentPlan>().GetModuleData(PreferenceXamCache.Inst.CurPatNum, treatPlan);
				// The override is set before the page opens, so the clinical view builds a
				// TreatPlanModuleSummaryVM for it.
				ViewManager.TreatmentPlanClinicalVC.CreateVM2Override = () => new TreatPlanModuleSummaryVM();
				await ViewManager.TreatmentPlanClinicalVC.OpenSecondaryPage(treatPlan, false);
			};
			moduleData.ListTreatPlans.ForEach(x =>
			{
				// The module's own plan instances are added, not copies.
				vm.AddItem(x, false);
			});
			// This check runs after the plans have been added, so it is true only when ListItems
			// has plans. The invoke then passes the current TreatPlanXSelected, or the first plan.
			bool doSelectItem = Device.Idiom.In(TargetIdiom.Desktop, TargetIdiom.TV) && (vm.ListItems != null && vm.ListItems.Count > 0);
			if (doSelectItem)
			{
				// The returned task is not awaited, so this method returns before the handler
				// finishes.
				vm.OnItemSelected.Invoke(moduleData?.TreatPlanXSelected ?? vm.ListItems.ElementAt(0));
			}

		}
		/// <summary>
		/// The list entry and the file are removed first. The device-link reset then runs without
		/// being awaited.
		/// </summary>
		public async Task RemoveTreatmentPlanHelper(TreatmentPlanX treatPlan, bool doReSelect = true)
		{
			ListItems.Remove(treatPlan);
			await StorageManager.TryRemoveFile(treatPlan.LocalPath);
			TaskEx.FireAndForget(ViewManager.TrySetTreatmentPlanMobileAppDevice(0, treatPlan.TreatPlanNum));
			if (!doReSelect)
			{
				return;
			}
			// This is checked after removal, against the item that was just removed.
			bool isItemSelected = WasItemSelected(treatPlan);
			if (isItemSelected && ListItems.Count > 0)
			{
				// If the removed plan was selected and others remain, the first remaining plan
				// becomes the selection.
				SelectedItem = ListItems.ElementAt(0);
			}
			else if (ListItems.Count == 0 && IsRunningOnTablet)
			{
				// On a tablet with an empty list, a placeholder with an empty LocalPath becomes
				// the selection.
				SelectedItem = new TreatmentPlanX { LocalPath = "" };
			}
		}
		public async Task TryRemoveTreatmentPlan(long treatPlanNum)
		{
			// An unknown plan number returns silently without any toast.
			var tpX = ListItems.FirstOrDefault(x => x.TreatPlanNum == treatPlanNum);
			if (tpX == null)
			{
				return;
			}
			await RemoveTreatmentPlanHelper(tpX);
			// The toast is shown after removal and uses the removed plan's heading.
			Injection.Resolve<IToast>().ShowToastError($"Treatment Plan is no longer available: {tpX.Heading}", ToastLength.Long);
		}
		public override async Task OnPagePushed()
		{
			// PatNum stays 0 unless it was set, for example by PassModuleDataToViewModel.
			if (!Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn(false))
			{
				await ConnectionManager.Inst.RunWebMethod(async () =>
				{
					await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(PatNum);
				},
				async (webEx) =>
				{
					await DisplayAlert("Error", "A connection error occurred while setting the device's patient. Make sure your device is connected to the Internet.", "OK");
				},
				async (xamEx) =>
				{
					await DisplayAlert("Error", xamEx.Message, "OK");
				},
				async (ex) =>
				{
					await DisplayAlert("Error", "An unknown error occurred while setting the device's patient.", "OK");
				});
			}
		}
		public override async Task OnPagePopped()
		{
			if (!Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn(false))
			{
				// Both cleanups run concurrently, and each one swallows its own exceptions so a
				// failure in one does not stop the other.
				await Task.WhenAll(ODException.SwallowAnyException(async () =>
				{
					await StorageManager.ClearDirectory(DirectoryType.Temp);
				}),
				ODException.SwallowAnyException(async () =>
				{
					await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
				}));
			}
		}
	}
}
