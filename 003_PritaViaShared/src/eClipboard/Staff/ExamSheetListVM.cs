/*
 * Loads a patient's exam sheets for a date range into a bindable list, saves the newest sheet's
 * PDF to local storage, and keeps the list in step as sheets are added or removed. OnPagePushed
 * runs Refresh unless SetSelectedItem has already loaded the list, and OnPagePopped clears the
 * storage directory that Refresh clears before saving. Refresh makes two web calls in order: first
 * the sheet list, then the base64 PDF for the first item. That item's saved file path is stored on
 * it. The add command opens a popup and passes the resulting sheet to PassExamSheetToVM for
 * insertion and selection.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Patient;
using RenneRen;
using Rg.Plugins.Popup.Pages;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamPage(XamPage.ExamSheet)]
    public class ExamSheetListVM : ViewModelListBase<SheetX>
    {
        #region Constructors
        
        public ExamSheetListVM()
        {
        }

        #endregion

        #region Field Members

        /// <summary>
        /// Set to true by SetSelectedItem. While it is true, OnPagePushed returns without calling
        /// Refresh, so a list that SetSelectedItem already loaded is not fetched a second time.
        /// </summary>
        private bool _isPageRefreshed;
        public bool PageAlreadyPushed;

        #endregion

        #region Properties
        public DateTime DateTimeStart
        {
            // Defaults to one year before now, so with both defaults the query covers the past
            // year up to the present.
            get => GetBindableProperty(() => DateTimeStart, DateTime.Now.AddYears(-1));
            set => SetBindableProperty(() => DateTimeStart, value);
        }

        public DateTime DateTimeEnd
        {
            get => GetBindableProperty(() => DateTimeEnd, DateTime.Now);
            set => SetBindableProperty(() => DateTimeEnd, value);
        }
        #endregion

        #region Initial Model

        /// <summary>
        /// This is the patient that we are dealing with
        /// </summary>
        public long PatNum = PreferenceXamCache.Inst.CurPatNum;

        #endregion

        #region Commands
        public IAsyncCommand MoreOptionsAddExamCommand => SetCommandReentranceBlockAsync(() => MoreOptionsAddExamCommand, async () =>
        {
            ExamSheetAddVM vm = new ExamSheetAddVM();
            vm.PatNum = PatNum;
            await NavigationManager.Inst.PushPopupAsync(new ExamSheetAddPage(vm));
            // SheetXNew is read once the popup await returns. PassExamSheetToVM ignores a null
            // sheet or one whose SheetNum is 0.
            await PassExamSheetToVM(vm.SheetXNew, true);
        });
        #endregion

        #region Model Methods
        private async Task Refresh()
        {
            // This will prevent the crash when the user hit back or select a item too quickly
            ListItems?.Clear();

            await ShowLoadingPage("Loading exam sheets...");
            // Clears the storage directory before this load saves a new PDF into it.
            await StorageManager.ClearDirectory();

            // Each failure kind gets its own alert. If the call fails, ListItems remains cleared
            // or null, and the emptiness check below ends the load.
            await ConnectionManager.Inst.RunWebMethod(async () =>
            {
                var x = await Injection.Resolve<IExamSheet>().GetExamSheetsForPatient(PatNum, DateTimeStart, DateTimeEnd);
                ListItems = new CustomObservableCollection<SheetX>(x);
            }, async (webEx) =>
            {
                await DisplayAlert("Error", "A connection error occurred while getting the patient's exam sheets. Make sure your device is connected to the Internet.", "OK");
            },
            async (xamEx) =>
            {
                await DisplayAlert("Error", xamEx.Message, "OK");
            },
            async ex =>
            {
                await DisplayAlert("Error", "An unknown error occurred while getting the patient's exam sheets.", "OK");
            });

            // IsNullOrEmpty covers a null list and an empty one. In both cases the loading page is
            // hidden before the toast, and no PDF is fetched.
            if (ListItems.IsNullOrEmpty())
            {
                await HideLoadingPage();
                Injection.Resolve<IToast>().ShowToastError("The selected patient has no exam sheets to be shown. Try adjusting the date range.");
                return;
            }


            // Load up the latest one
            string localPath = "";
            string rawBase64 = "";
            await ConnectionManager.Inst.RunWebMethod(async () =>
            {
                // Only ListItems[0] gets its PDF. The first item is treated as the latest, which
                // depends on the order GetExamSheetsForPatient returns.
                rawBase64 = await Injection.Resolve<ICheckinStart>().GetPdfForSheet(ListItems[0].SheetNum);
            }, async (webEx) =>
            {
                await DisplayAlert("Error", "A connection error occurred while getting the PDF for the patient's exam sheets. Make sure your device is connected to the Internet.", "OK");
            },
            async (xamEx) =>
            {
                await DisplayAlert("Error", xamEx.Message, "OK");
            },
            async ex =>
            {
                await DisplayAlert("Error", "An unknown error occurred while getting the PDF for the patient's exam sheets.", "OK");
            });
            
            // When the fetch failed or returned nothing, no file is saved, and LocalPath below
            // still receives the initial value of localPath.
            if (rawBase64.IsNullOrEmpty())
            {
                Injection.Resolve<IToast>().ShowToastError("The selected exam's PDF couldn't be loaded.");
            }
            else
            {
                localPath = await StorageManager.TrySavePdfAsync(ListItems[0].Description, Convert.FromBase64String(rawBase64));
            }
            ListItems[0].LocalPath = localPath;

            // Selects the first sheet automatically only on idioms other than phone and
            // unsupported, such as tablet or desktop. On a phone nothing is preselected.
            if (Device.Idiom != TargetIdiom.Phone && Device.Idiom != TargetIdiom.Unsupported)
            {
                SelectedItem = ListItems[0];
            }
            
            await HideLoadingPage();
        }

        /// <summary>
        /// Will locate the exam sheet to the top and update the selected item to be the newest item added
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="doSelect"></param>
        /// <returns></returns>
        public async Task PassExamSheetToVM(SheetX sheet, bool doSelect = false)
        {
            // The out values are unused. The update runs only while ExamSheetVC reports the view
            // open, and a null sheet or SheetNum 0 is ignored.
            if (ViewManager.ExamSheetVC.IsOpen(out Page lpage, out ExamSheetListVM lvc)
                && sheet != null
                && sheet.SheetNum != 0)
            {
                SheetX oldSheet = ListItems.FirstOrDefault(x => x.SheetNum == sheet.SheetNum);
                bool selected = false;
                if(oldSheet != null)
                {
                    // This repeats the lookup above, so selected is true whenever an existing copy
                    // was found. For example, if sheet 42 sits at index 3, it is removed, the new
                    // copy goes to index 0, and it is reselected.
                    selected = ListItems.FirstOrDefault(x => x.SheetNum == sheet.SheetNum) != null;
                    ListItems.Remove(oldSheet);
                }

                // Insert to top of list
                ListItems.Insert(0, sheet);

                if (selected || doSelect)
                {
                    SelectedItem = sheet;
                }
            }        
        }

        /// <summary>
        /// Will pass the removed exam sheet from the exam sheet view.
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public async Task RemoveExamSheetFromVM(SheetX sheet)
        {
            if (ViewManager.ExamSheetVC.IsOpen(out Page page, out ExamSheetListVM vm)
                && sheet != null
                && sheet.SheetNum != 0)
            {
                SheetX oldSheet = ListItems.FirstOrDefault(x => x.SheetNum == sheet.SheetNum);
                ListItems.Remove(oldSheet);
                // Selection falls back to the new first item, or to null when the list is now
                // empty.
                SelectedItem = ListItems.Count > 0 ? ListItems[0] : null;
            }
        }

        public async Task<bool> SetSelectedItem(long sheetNum)
        {
            // Sheet numbers below 1 are rejected before any loading happens.
            if(sheetNum < 1)
            {
                return false;
            }

            // The flag is set before Refresh so that a later OnPagePushed skips its own load.
            if (ListItems == null ||ListItems.Count < 1)
            {
                _isPageRefreshed = true;
                await Refresh();
            }

            // The null-conditional covers a list that is still null after Refresh, for example
            // when the web call failed.
            SheetX sheet = ListItems?.FirstOrDefault(x => x.SheetNum == sheetNum);
            if(sheet == null)
            {
                return false;
            }
            
            SelectedItem = sheet;            
            // Assigns true to the flag and returns that true.
            return _isPageRefreshed = true;
        }

        #endregion

        #region Overrides

        public override async Task OnPagePushed()
        {
            if (_isPageRefreshed) { return; }
            // PatNum comes from the preference cache when the view model is created. A
            // non-positive value shows a toast and skips loading.
            if (PatNum <= 0)
            {
                Injection.Resolve<IToast>().ShowToastError("There is an issue with the patient you've selected. Please try again.");
                return;
            }
            await Refresh();
        }

        public override async Task OnPagePopped()
        {
            // Clears the storage directory that Refresh saves PDFs into when the page is left.
            await StorageManager.ClearDirectory();
        }

        #endregion
    }
}
