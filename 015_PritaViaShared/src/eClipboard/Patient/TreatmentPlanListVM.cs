/*
 * Keeps the device's list of treatment plans, where each item points to a file in local storage,
 * and ties the device to a patient for as long as the page is shown. New plans come in through the
 * static PassTpToViewModel, which opens the page if needed and replaces any item with the same
 * TreatPlanNum. Removals from the command, from TryRemoveTreatmentPlan or from a replacement all
 * delete the item's local file. Pushing the page sets the device's patient from PatNum, and
 * popping it clears both local files and that patient.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Expressions;
using System.Windows.Input;
using RenneRen;
using PritaVia.Base;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Patient
{
    [IdleSessionTracking(60 * 15, 30)]
    [XamPage(XamPageAttribute.MenuType.DisplayOnlySettingDisabled)]
    public class TreatmentPlanListVM : ViewModelListBase<TreatmentPlanX>
    {
        /// <summary>
        /// Looks the plan up by LocalPath, the value the view passes in, and shows an error toast
        /// when no item matches.
        /// </summary>
        public IAsyncCommand<string> RemoveTreatmentPlan =>
            SetCommandReentranceBlockAsync(() => RemoveTreatmentPlan, async (path) =>
            {
                var treatPlan = ListItems.FirstOrDefault((x) => x.LocalPath == path);
                if (treatPlan == null)
                {
                    Injection.Resolve<IToast>().ShowToastError("Error removing Treatment Plan.");
                    return;
                }
                await RemoveTreatmentPlanHelper(treatPlan);

            });

        #region Properties
        public long PatNum { get; set; }
        #endregion

        /// <summary>
        /// PatNum is set only when the page is newly created, so an already open page keeps its
        /// earlier patient. Example: on a phone, plan 5 is selected and plan 5 arrives again, so
        /// the old item and its file are removed, resetSelect becomes true and the new item is
        /// added with that flag.
        /// </summary>
        public static async Task PassTpToViewModel(long patNum, string heading, string localPath, long treatPlanNum, bool hasPracticeSig, DateTime tpDate)
        {
            Page pageToOpen = null;
            TreatmentPlanListVM vm = null;
            if (!ViewManager.TreatmentPlanVC.IsOpen(ref pageToOpen, ref vm))
            {
                pageToOpen = ViewManager.TreatmentPlanVC.GetPrimaryPage(ref vm, null, false);
                vm.PatNum = patNum;
                NavigationManager.Inst.SetDetailPage(pageToOpen);
            }

            // On iPad, we need to swap out the view when the template list is empty to avoid a white flash
            bool resetSelect = (Device.Idiom == TargetIdiom.Tablet || Device.Idiom == TargetIdiom.Desktop) && (vm.ListItems == null || vm.ListItems.Count == 0);

            if (vm.ListItems != null && vm.ListItems.Count > 0)
            {
                if (vm.ListItems.Any(x => x.TreatPlanNum == treatPlanNum))
                {
                    var tpToRemove = vm.ListItems.FirstOrDefault((x) => x.TreatPlanNum == treatPlanNum);
                    vm.ListItems.Remove(tpToRemove);
                    await StorageManager.TryRemoveFile(tpToRemove.LocalPath);
                    // WasItemSelected is checked after the item has already been taken out of
                    // ListItems.
                    resetSelect |= vm.WasItemSelected(tpToRemove);
                }
            }

            vm.AddItem(new TreatmentPlanX()
            {
                Heading = heading,
                LocalPath = localPath,
                TreatPlanNum = treatPlanNum,
                HasPracticeSig = hasPracticeSig,
                TreatPlanDate = tpDate
            }, resetSelect);
        }

        /// <summary>
        /// The item leaves the list before its file is deleted, so the view no longer shows a path
        /// that is about to vanish. Passing doReSelect as false skips the selection changes and
        /// leaves SelectedItem as it is.
        /// </summary>
        public async Task RemoveTreatmentPlanHelper(TreatmentPlanX treatPlan, bool doReSelect = true)
        {
            ListItems.Remove(treatPlan);
            await StorageManager.TryRemoveFile(treatPlan.LocalPath);
            // The call is not awaited, so the selection below does not wait for it to finish.
            TaskEx.FireAndForget(ViewManager.TrySetTreatmentPlanMobileAppDevice(0, treatPlan.TreatPlanNum)); // THIS IS *not* A MISTAKE!
            if (!doReSelect) return;

            // When the removed item was selected and others remain, the first row takes its place.
            // When the list is empty on a tablet, a placeholder with an empty LocalPath is
            // selected.
            if (WasItemSelected(treatPlan) && ListItems.Count > 0)
            {
                // Select the first row if the selected document was removed
                SelectedItem = ListItems.ElementAt(0);
            }
            else if (ListItems.Count == 0 && IsRunningOnTablet)
            {
                // On iPad, we need to swap out the view when the template list is empty to avoid a white flash
                SelectedItem = new TreatmentPlanX() { LocalPath = "" };
            }
        }

        /// <summary>
        /// Does nothing when no item has this number. The item's Heading can still be read for the
        /// toast after the item has been removed.
        /// </summary>
        public async Task TryRemoveTreatmentPlan(long treatPlanNum)
        {
            var tpX = ListItems.FirstOrDefault((x) => x.TreatPlanNum == treatPlanNum);
            if (tpX == null) return;
            await RemoveTreatmentPlanHelper(tpX);
            Injection.Resolve<IToast>().ShowToastError("Treatment Plan is no longer available: " + tpX.Heading, ToastLength.Long);
        }

        public override async Task OnPagePushed()
        {
            // Each exception type gets its own alert. Only the web error handler tells the user to
            // check the Internet connection.
            await ConnectionManager.Inst.RunWebMethod(
                async () =>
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
                }, true);
        }

        public override async Task OnPagePopped()
        {
            // Do not use ConnectionManager.RunWebMethod to avoid infinite loop.
            // Do not worry about eating unknown exceptions since next database retry will catch any issues (e.g. webconfig incompatibility).
            // Tell both to run, just in case an exception happens with one before it happens with the second.
            await Task.WhenAll(
                ODException.SwallowAnyException(async () =>
                {
                    // This also deletes the files that the listed treatment plans point to.
                    await StorageManager.ClearDirectory(DirectoryType.Local);
                }),
                ODException.SwallowAnyException(async () =>
                {
                    await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
                })
            );
        }
    }
}
