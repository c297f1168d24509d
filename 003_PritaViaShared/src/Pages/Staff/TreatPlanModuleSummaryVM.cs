/*
 * Drives a staff screen that summarizes one patient's treatment plans. The constructor loads
 * module data for the current patient from ITreatmentPlan, and the grouped rows and the selection
 * are derived from that data. Tapping more options opens a popup whose actions depend on the
 * selected plan's status. Each action first closes the popup, then replaces ModuleData and hands
 * it to the treatment plan list view model found through TreatmentPlanClinicalVC. After that it
 * sets the secondary page's title, unless that page is a SplitPage. Every command is created
 * through SetCommandReentranceBlockAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using PritaVia.Base;
using static PritaVia.Shared.eClipboard.ViewManager;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using PritaVia.Base.Pages;

namespace PritaVia.Shared.Pages.Staff {
	public class TreatPlanModuleSummaryVM : PritaVia.Base.ViewModelBase, ISingleSelectionView<TreatmentPlanX> {

		/// <summary>
		/// ListGroupedTPRows and SelectedItem both read from ModuleData, and the attribute names
		/// them next to it.
		/// </summary>
		[ODBindableProperty("ListGroupedTPRows", "SelectedItem")]
		public TreatmentPlanModuleDataX ModuleData {
			// Until a value is set, the getter falls back to an empty TreatmentPlanModuleDataX, so
			// reads before the constructor finishes do not see null.
			get => GetBindableProperty(() => ModuleData, new TreatmentPlanModuleDataX());
			set => SetBindableProperty(() => ModuleData, value);
		}

		public List<TreatPlanProrityGroup> ListGroupedTPRows {
			// Rows are grouped by Priority, and groups are ordered by the ItemOrder of the
			// matching ListAvailablePriority entry. A priority missing from that list sorts last
			// through int.MaxValue: priorities High (order 1), Low (order 2) and Unlisted come out
			// as High, Low, Unlisted. Groups with no Codes row are dropped. The list is rebuilt on
			// every read, and a null ModuleData yields an empty list.
			get =>
				ModuleData?.ListTPRowX.GroupBy(x => x.Priority)
				.OrderBy(x => ModuleData.ListAvailablePriority.FirstOrDefault(y => y.ItemName == x.Key)?.ItemOrder ?? int.MaxValue)
				.Where(x => x.ToList().Exists(y => y.RowType == TpRowTypeX.Codes))
				.Select(x => new TreatPlanProrityGroup(x.Key, x.ToList())).ToList()
				?? new List<TreatPlanProrityGroup>();
		}

		public TreatmentPlanX SelectedItem {
			get => GetBindableProperty(() => SelectedItem, default(TreatmentPlanX));
			// The setter ignores the assigned value and stores ModuleData.TreatPlanXSelected, so
			// any assignment only refreshes the property from ModuleData.
			set => SetBindableProperty(() => SelectedItem, ModuleData.TreatPlanXSelected);
		}

		public bool IsItemSelected {
			get => GetBindableProperty(() => IsItemSelected, ModuleData.TreatPlanXSelected != null);
			// Both the default and the setter compute the flag from ModuleData.TreatPlanXSelected,
			// so the value written is whatever selection state ModuleData holds.
			set => SetBindableProperty(() => IsItemSelected, ModuleData.TreatPlanXSelected != null);
		}

		public IAsyncCommand MoreOptionsTapped_Command {
			get => SetCommandReentranceBlockAsync(() => MoreOptionsTapped_Command, async () => {
				MoreOptionsPopupPage moreOptionsPage = new MoreOptionsPopupPage();
				moreOptionsPage.Heading = "Treat Plans";
				// Actions are built at tap time, so they reflect the plan's status when the popup
				// opens.
				moreOptionsPage.ActionItems = GetActionItemsForTreatPlanSummary();
				//push modal popup page
				await NavigationManager.Inst.PushPopupAsync(moreOptionsPage, false);
			});
		}

		public TreatPlanModuleSummaryVM() {
			// Data is tied to PreferenceXamCache.Inst.CurPatNum when the view model is
			// constructed.
			ModuleData = Injection.Resolve<ITreatmentPlan>().GetModuleDataInst(PreferenceXamCache.Inst.CurPatNum);

		}

		/// <summary>
		/// Edit is always offered. Inactive adds Delete, Active adds Save, and Saved adds Save,
		/// Make Active and Delete; any other status gets Edit alone. TreatPlanXSelected must be
		/// non-null here, because its TPStatus is read directly.
		/// </summary>
		private List<MoreOptionsActionItems> GetActionItemsForTreatPlanSummary() {
			List<MoreOptionsActionItems> ListActionItem = new List<MoreOptionsActionItems>();
			ListActionItem.Add(new MoreOptionsActionItems() { ActionCommand = MoreOptionsEdit_Command, ActionText = "Edit" });
			if (ModuleData.TreatPlanXSelected.TPStatus == TreatPlanStatusX.Inactive) {
				ListActionItem.Add(new MoreOptionsActionItems() { ActionCommand = MoreOptionsDelete_Command, ActionText = "Delete" });
			}
			else if (ModuleData.TreatPlanXSelected.TPStatus == TreatPlanStatusX.Active) {
				ListActionItem.Add(new MoreOptionsActionItems() { ActionCommand = MoreOptionsArchive_Command, ActionText = "Save" });
			}
			else if (ModuleData.TreatPlanXSelected.TPStatus == TreatPlanStatusX.Saved) {
				ListActionItem.Add(new MoreOptionsActionItems() { ActionCommand = MoreOptionsArchive_Command, ActionText = "Save" });
				ListActionItem.Add(new MoreOptionsActionItems() { ActionCommand = MoreOptionsMakeActive_Command, ActionText = "Make Active" });
				ListActionItem.Add(new MoreOptionsActionItems() { ActionCommand = MoreOptionsDelete_Command, ActionText = "Delete" });
			}
			return ListActionItem;
		}

		public IAsyncCommand MoreOptionsEdit_Command {
			get => SetCommandReentranceBlockAsync(() => MoreOptionsEdit_Command, async () => {
				// The popup is closed before the edit page is pushed, so the two are not shown
				// together.
				await NavigationManager.Inst.PopPopupAsync();
				TreatPlanModuleEditPlanVM treatPlanModuleEditPlanVM = new TreatPlanModuleEditPlanVM();
				await NavigationManager.Inst.PushAsync(new TreatPlanModuleEditPlanPage(treatPlanModuleEditPlanVM), true);


				// If IsOpen finds no page, GetPrimaryContext is tried as a fallback. When either
				// finds one, this view model adopts the edit view model's ModuleData and passes it
				// to the list.
				if (TreatmentPlanClinicalVC.IsOpen(out Page foundPage, out TreatmentPlanListVM treatmentPlanListVM) || TreatmentPlanClinicalVC.GetPrimaryContext(out foundPage, out treatmentPlanListVM)) {
					ModuleData = treatPlanModuleEditPlanVM.ModuleData;
					TreatmentPlanListVM.PassModuleDataToViewModel(treatmentPlanListVM, PreferenceXamCache.Inst.CurPatNum, ModuleData);
				}

				if (TreatmentPlanClinicalVC.GetSecondaryContext(out Page secondaryPage, out TreatPlanModuleSummaryVM TreatmentPlanModuleSummaryVM)) {
					// On a SplitPage the command returns before the secondary view model is
					// reloaded or the title is changed.
					if (secondaryPage is SplitPage)
						return;
					if (TreatmentPlanModuleSummaryVM != null)
						TreatmentPlanModuleSummaryVM.ModuleData = Injection.Resolve<ITreatmentPlan>().GetModuleDataInst(PreferenceXamCache.Inst.CurPatNum);

					secondaryPage.Title = ModuleData.TreatPlanXSelected.Heading;
				}

			});
		}

		public IAsyncCommand MoreOptionsArchive_Command {
			get => SetCommandReentranceBlockAsync(() => MoreOptionsArchive_Command, async () => {
				await NavigationManager.Inst.PopPopupAsync();
				// Every path after this point calls HideLoadingPage, including the SplitPage early
				// return.
				await ShowLoadingPage("Archiving treatment plan...");
				if (TreatmentPlanClinicalVC.IsOpen(out Page foundPage, out TreatmentPlanListVM treatmentPlanListVM) || TreatmentPlanClinicalVC.GetPrimaryContext(out foundPage, out treatmentPlanListVM)) {
					// Archiving is a change of status to Saved. The list view model gets the
					// returned data.
					ModuleData = await Injection.Resolve<ITreatmentPlan>().ChangePlanStatus(TreatPlanStatusX.Saved);
					TreatmentPlanListVM.PassModuleDataToViewModel(treatmentPlanListVM, PreferenceXamCache.Inst.CurPatNum, ModuleData);
				}

				if (TreatmentPlanClinicalVC.GetSecondaryContext(out Page secondaryPage, out TreatPlanModuleSummaryVM TreatmentPlanModuleSummaryVM)) {
					if (secondaryPage is SplitPage) {
						await HideLoadingPage();
						return;
					}

					secondaryPage.Title = ModuleData.TreatPlanXSelected.Heading;
				}
				await HideLoadingPage();

			});
		}

		public IAsyncCommand MoreOptionsMakeActive_Command {
			get => SetCommandReentranceBlockAsync(() => MoreOptionsMakeActive_Command, async () => {
				await NavigationManager.Inst.PopPopupAsync();
				await ShowLoadingPage("Marking treatment plan active...");
				if (TreatmentPlanClinicalVC.IsOpen(out Page foundPage, out TreatmentPlanListVM treatmentPlanListVM) || TreatmentPlanClinicalVC.GetPrimaryContext(out foundPage, out treatmentPlanListVM)) {
					// Making a plan active is a status change to Active, and the returned data
					// replaces ModuleData.
					ModuleData = await Injection.Resolve<ITreatmentPlan>().ChangePlanStatus(TreatPlanStatusX.Active);
					TreatmentPlanListVM.PassModuleDataToViewModel(treatmentPlanListVM, PreferenceXamCache.Inst.CurPatNum, ModuleData);
				}

				if (TreatmentPlanClinicalVC.GetSecondaryContext(out Page secondaryPage, out TreatPlanModuleSummaryVM TreatmentPlanModuleSummaryVM)) {
					if (secondaryPage is SplitPage) {
						await HideLoadingPage();
						return;
					}

					secondaryPage.Title = ModuleData.TreatPlanXSelected.Heading;
				}

				await HideLoadingPage();

			});
		}

		public IAsyncCommand MoreOptionsDelete_Command {
			get => SetCommandReentranceBlockAsync(() => MoreOptionsDelete_Command, async () => {
				await NavigationManager.Inst.PopPopupAsync();
				// Without a selection there is nothing to delete, so the command exits before any
				// loading page is shown.
				if (ModuleData.TreatPlanXSelected == null)
					return;

				if (ModuleData.TreatPlanXSelected == null || ModuleData.TreatPlanXSelected.TPStatus == TreatPlanStatusX.Active) {//Cannot delete active tp plan.
					// Active plans are refused with an error toast. This happens before
					// ShowLoadingPage, so there is nothing to hide.
					Injection.Resolve<IToast>().ShowToastError("Cannot delete active treatment plan.");
					return;
				}
				await ShowLoadingPage("Deleting treatment plan...");
				if (TreatmentPlanClinicalVC.IsOpen(out Page foundPage, out TreatmentPlanListVM treatmentPlanListVM) || TreatmentPlanClinicalVC.GetPrimaryContext(out foundPage, out treatmentPlanListVM)) {
					// The service returns the module data as it stands after the deletion, and
					// that data replaces this instance's data.
					ModuleData = await Injection.Resolve<ITreatmentPlan>().DeleteTreatmentPlan(PreferenceXamCache.Inst.CurPatNum, ModuleData.TreatPlanXSelected);
					TreatmentPlanListVM.PassModuleDataToViewModel(treatmentPlanListVM, PreferenceXamCache.Inst.CurPatNum, ModuleData);

					treatmentPlanListVM.SelectedItem = null;
					// The list's selection is cleared. IsItemSelected is recomputed from the new
					// data, not forced to false.
					IsItemSelected = false;

					
				}
				await HideLoadingPage();


			});
		}
	}
}
