/*
 * Lets staff pick an exam sheet definition in a modal and create a sheet from it for a patient.
 * When the page is pushed, it fetches the definitions from the web service and keeps only those
 * with a mobile layout. If none remain, it shows a notice and closes the modal. The add command
 * creates a sheet for PatNum from the selected definition, stores it in SheetXNew and closes the
 * modal. Cancel clears SheetXNew and closes. PatNum must be assigned before the add command runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using static PritaVia.Base.NavigationManager;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class ExamSheetAddVM : ViewModelBase
    {
        public SheetDefX SelectedItem
        {
            get => GetBindableProperty(() => SelectedItem, default(SheetDefX));
            set => SetBindableProperty(() => SelectedItem, value);
        }

        public CustomObservableCollection<SheetDefX> ListSheetDefs
        {
            get => GetBindableProperty(() => ListSheetDefs, new CustomObservableCollection<SheetDefX>());
            set => SetBindableProperty(() => ListSheetDefs, value);
        }

        /// <summary>
        /// Read after the modal closes: it is null after cancel and holds the created sheet after a
        /// successful add. It stays the blank instance set at the start of the add command if
        /// creation never assigns it.
        /// </summary>
        public SheetX SheetXNew;

        public IAsyncCommand AddCommand => SetCommandReentranceBlockAsync(() => AddCommand, async () =>
        {
            // Reset first so that a missing selection or a failed request leaves a blank sheet
            // here, not one from an earlier run.
            SheetXNew = new SheetX();

            if (SelectedItem is null)
            {
                await DisplayAlert("Attention", "Please select an exam sheet definition.", "OK");
                // Returns without closing the modal so the user can still pick a definition.
                return;
            }

            await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Adding new exam sheet...", async () =>
            {
                SheetXNew = await Injection.Resolve<IExamSheet>().CreateOneSheetForPatient(PatNum, SelectedItem.SheetDefNum);

            }, async webEx =>
            {
                await DisplayAlert("Error", "A connection error has occurred while trying to save the new exam sheet. Please make sure your device is connected " +
                    "to the Internet.", "OK");
            }, async xamEx =>
            {
                await DisplayAlert("Error", xamEx.Message, "OK");
            }, async ex =>
            {
                await DisplayAlert("Error", "An unknown error has occurred while trying to save the new exam sheet.", "OK");
            });

            // Runs after the error handlers as well, so the modal closes whether or not creation
            // succeeded.
            await NavigationManager.Inst.PopModalAsync();
        });

        public IAsyncCommand CancelCommand => SetCommandReentranceBlockAsync(() => CancelCommand, async () =>
        {
            SheetXNew = null;

            await NavigationManager.Inst.PopModalAsync();
        });

        public long PatNum;

        public async override Task OnPagePushed()
        {
            await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Getting Exam Sheet Definitions...", async () =>
            {
                var listSheetDefs = await Injection.Resolve<IExamSheet>().GetExamSheetDefs();

                ListSheetDefs = new CustomObservableCollection<SheetDefX>(listSheetDefs);
            }, async webEx =>
            {
                await DisplayAlert("Error", "A connection error occurred while getting exam shet definitions. Make sure you're device is connected to the " +
                    "internet.", "OK");
            }, async xamEx =>
            {
                await DisplayAlert("Error", xamEx.Message, "OK");
            }, async ex =>
            {
                await DisplayAlert("Error", "An unknown error occurred while trying to get exam sheet definitions.", "OK");
            });

            // Definitions without a mobile layout are collected here and removed in a second loop,
            // because removing items from ListSheetDefs while enumerating it would throw.
            var listNewViewModels = new List<SheetDefX>();
            foreach (var sheetDef in ListSheetDefs)
            {
                if (!sheetDef.HasMobileLayout)
                    listNewViewModels.Add(sheetDef);
            }

            foreach (var vm in listNewViewModels)
            {
                ListSheetDefs.Remove(vm);
            }

            // Also reached when loading failed and ListSheetDefs kept its empty default.
            if (ListSheetDefs.Count < 1)
            {
                await DisplayAlert("No Exam Sheets", "Please make a custom exam sheet with a mobile layout.", "OK");
                await NavigationManager.Inst.PopModalAsync();
            }

        }

    }
}
