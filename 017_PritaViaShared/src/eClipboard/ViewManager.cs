/*
 * Gathers the app's navigation helpers: shared list/detail page controllers, a QR unlock flow,
 * popups, clinical login and patient or document display. A scan goes from TryGetScannerResult
 * through TryGetScannedUnlockResult, where the check-in service validates the code. TryGetScanView
 * then branches on the ActionType returned by the server and splits RawBase64Tag on "###" into
 * fields. Those fields drive saving the PDF through StorageManager and handing data to list view
 * models. Shared state includes the static controllers and CachedPatientSelectedBubble.
 * PreferenceXamCache values drive ValidateClinical, and one ImageCache, keyed by a long, holds
 * patient pictures and downloaded documents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using RenneRen;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Pages.Common;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.Pages.Staff;
using System.IO;
using Xamarin.Essentials;
using PritaVia.Shared.Pages.Setup;
using Newtonsoft.Json;

namespace PritaVia.Shared.eClipboard
{
    /// <summary>
    /// Most members are static; only ValidateClinical, TrySetupClinicalPatientDisplay and
    /// GetImageSourceForPatNum are instance methods, reached through the implemented interfaces,
    /// which is why static code below resolves IViewManager to call ValidateClinical.
    /// </summary>
    public class ViewManager : IViewManager, IInjectionWeb, IInjection
    {
        /// <summary>
        /// Set only by TrySetupClinicalPatientDisplay and rebuilt only when it is null or holds a
        /// patient other than PreferenceXamCache.Inst.CurPatNum, so the patient fetch and picture
        /// download are skipped while the same patient stays selected.
        /// </summary>
        public static PatientSelectedBubbleView CachedPatientSelectedBubble = null;

        /// <summary>
        /// Each controller is a static field, so one instance per screen type lives for the whole
        /// app. GetSelectedItemTitle turns the selected item into the detail page title.
        /// </summary>
        public static SplitPageController<PharmaciesList, PharmacyView, PharmaciesListVM, PharmacyVM, PharmacyX> PharmaciesVC = new SplitPageController<PharmaciesList, PharmacyView, PharmaciesListVM, PharmacyVM, PharmacyX>()
        {
            PagePrimaryTitle = "Pharmacies",
            GetSelectedItemTitle = (pharmacyX) => pharmacyX.StoreName
        };

        /// <summary>
        /// Builds the detail title from first and last name with one space, e.g. DisplayFirstName
        /// "Ann" and LName "Lee" give "Ann Lee".
        /// </summary>
        public static SplitPageController<PatientSearchList, PatientView, PatientSearchVM, PatientViewVM, PatientX> PatientSearchVC = new SplitPageController<PatientSearchList, PatientView, PatientSearchVM, PatientViewVM, PatientX>()
        {
            PagePrimaryTitle = TabPageTitles.Patients.ToString(),
            GetSelectedItemTitle = (patientX) => patientX.DisplayFirstName + " " + patientX.LName
        };

        /// <summary>
        /// The texting flag is read when the override delegate runs, not when this field is
        /// initialized. The override pairs the condition "texting not enabled" with an
        /// SmsSignupPage. Both view model overrides return the shared SmsManager.Inst instances
        /// instead of new ones.
        /// </summary>
        public static SplitPageController<SmsConversationListView, SmsConversationView, SmsConversationListVM, SmsConversationVM, ConversationItem> SmsMessagesVC = new SplitPageController<SmsConversationListView, SmsConversationView, SmsConversationListVM, SmsConversationVM, ConversationItem>()
        {
            PagePrimaryTitle = TabPageTitles.Patients.ToString(),
            GetSelectedItemTitle = (conversationItem) => conversationItem.PatientName,
            PrimaryPageOverride = () => new SplitPageConditionalViewOverride(!Injection.ResolveCache<MobileCacheX>().HasTextingEnabled, new SmsSignupPage()),
            CreateVM1Override = () => SmsManager.Inst.ConversationListVM,
            CreateVM2Override = () => SmsManager.Inst.ConversationVM
        };

        public static SplitPageController<SettingsView, SettingsSecondaryView, SettingsVM, SettingsSecondaryVM, MenuItem> SettingsVC = new SplitPageController<SettingsView, SettingsSecondaryView, SettingsVM, SettingsSecondaryVM, MenuItem>()
        {
            PagePrimaryTitle = "Settings",
            GetSelectedItemTitle = (menuItem) => menuItem.Title
        };

        /// <summary>
        /// The title is the description of the report's InternalType enum value rather than a field
        /// of the request itself.
        /// </summary>
        public static SplitPageController<ReportListView, ReportPage, ReportListVM, ReportVM, ReportRequestX> ReportsVC = new SplitPageController<ReportListView, ReportPage, ReportListVM, ReportVM, ReportRequestX>()
        {
            PagePrimaryTitle = "Reports",
            GetSelectedItemTitle = (report) => report.InternalType.GetDescription()
        };

        /// <summary>
        /// GetSelectedDocument opens this controller's secondary page once the document file is
        /// stored locally.
        /// </summary>
        public static SplitPageController<FileListView, FileViewerView, FileListVM, FileViewerVM, DocumentX> FileViewerVC = new SplitPageController<FileListView, FileViewerView, FileListVM, FileViewerVM, DocumentX>()
        {
            PagePrimaryTitle = "Images",
            GetSelectedItemTitle = (document) => document.Description
        };

        /// <summary>
        /// TryGetScanView uses this controller in its treatment plan branch and checks IsOpen on it
        /// before scanning.
        /// </summary>
        public static SplitPageController<TreatmentPlanList, TreatmentPlanView, TreatmentPlanListVM, TreatmentPlanVM, TreatmentPlanX> TreatmentPlanVC = new SplitPageController<TreatmentPlanList, TreatmentPlanView, TreatmentPlanListVM, TreatmentPlanVM, TreatmentPlanX>()
        {
            PagePrimaryTitle = "Treatment Plans",
            GetSelectedItemTitle = (treatPlanX) => treatPlanX.Heading
        };

        /// <summary>
        /// Shares the list page and list view model with TreatmentPlanVC but shows a
        /// TreatPlanModuleSummaryView as the detail page instead of a full TreatmentPlanView.
        /// </summary>
        public static SplitPageController<TreatmentPlanList, TreatPlanModuleSummaryView, TreatmentPlanListVM, TreatPlanModuleSummaryVM, TreatmentPlanX> TreatmentPlanClinicalVC = new SplitPageController<TreatmentPlanList, TreatPlanModuleSummaryView, TreatmentPlanListVM, TreatPlanModuleSummaryVM, TreatmentPlanX>()
        {
            PagePrimaryTitle = "Treatment Plans",
            GetSelectedItemTitle = (treatPlanX) => treatPlanX.Heading
        };

        /// <summary>
        /// Used by TryGetScanView's payment plan branch, both for the reset check and to open the
        /// list page.
        /// </summary>
        public static SplitPageController<PaymentPlanList, PaymentPlanView, PaymentPlanListVM, PaymentPlanVM, PaymentPlanX> PaymentPlanVC = new SplitPageController<PaymentPlanList, PaymentPlanView, PaymentPlanListVM, PaymentPlanVM, PaymentPlanX>()
        {
            PagePrimaryTitle = "Payment Plans",
            GetSelectedItemTitle = (payPlanX) => payPlanX.Heading
        };

        /// <summary>
        /// The clinician branch of TryGetScanView and OnExamSheetSelected both open pages through
        /// this controller.
        /// </summary>
        public static SplitPageController<ExamSheetListView, ExamSheetView, ExamSheetListVM, ExamSheetVM, SheetX> ExamSheetVC = new SplitPageController<ExamSheetListView, ExamSheetView, ExamSheetListVM, ExamSheetVM, SheetX>()
        {
            PagePrimaryTitle = "Exam Sheets",
            GetSelectedItemTitle = (sheetX) => sheetX.Description
        };

        /// <summary>
        /// Shows either the MainMenuPage (clinic version) or CheckinPage (BYOD version) with TPM.
        /// This is any accessible view manager method that starts the BYOD flow.
        /// </summary>
        public static async Task<MobileDataByteX> TryGetScannedUnlockResult(eActionType targetActionType = eActionType.None)
        {
            // A refused camera permission returns null, which callers treat the same as a
            // cancelled or failed scan.
            var cameraIsGranted = await NavigationManager.Inst.GetTopViewModel().PermissionIsGranted<Permissions.Camera>(true, true);
            if (!cameraIsGranted)
            {
                return null;
            }
            //W8 for scanned unlock result
            string rawQrScanResult = await TryGetScannerResult(targetActionType);
            // TryGetScannerResult has already shown a toast on failure, so this returns without a
            // second message.
            if (rawQrScanResult.IsNullOrEmpty())
            {
                return null;
            }

            // Stays null unless the validation call inside the web method completes.
            MobileDataByteX dataBytes = null;
            // Set by whichever error callback runs; the second callback passes the exception
            // message through unchanged.
            string error = "";
            // RunWebMethodShowLoading shows the loading text while the unlock code is validated
            // for the requested action type. A false result means one of the error callbacks ran
            // and filled error.
            if (!
                await ConnectionManager.Inst.RunWebMethodShowLoading(NavigationManager.Inst.GetTopViewModel(), "Verifying Unlock Code...",
                                                                                                                async () =>
                                                                                                                {
                                                                                                                    //W8 to validate unlock code
                                                                                                                    dataBytes = await Injection.Resolve<ICheckinStart>().IsValidUnlockCode(rawQrScanResult, targetActionType);
                                                                                                                },
                                                                                                                async (e) =>
                                                                                                                {
                                                                                                                    error = $"Error while attempting retrieve the unlock code:{e.Message}";
                                                                                                                },
                                                                                                                async (e) =>
                                                                                                                {
                                                                                                                    error = e.Message;
                                                                                                                },
                                                                                                                async (e) =>
                                                                                                                {
                                                                                                                    error = $"Error while attempting retrieve the unlock code: {e.Message}";
                                                                                                                })
               )
            {
                Injection.Resolve<IToast>().ShowToastError(error);
                return null;
            }

            // Bridge unlocks skip the success toast; every other action type shows the raw scanned
            // text in the message.
            if (dataBytes.ActionType != eActionType.Bridge)
            {
                Injection.Resolve<IToast>().ShowToastSuccess($"Successfully unlocked with code: {rawQrScanResult}");
            }
            return dataBytes;
        }


        /// <summary>
        /// Reports failure with a toast and returns null whether the scanner gave no result or a
        /// result with empty text.
        /// </summary>
        public static async Task<string> TryGetScannerResult(eActionType targetActionType = eActionType.None)
        {
            ZXing.Result result = await Injection.Resolve<IOdCodeScanner>().GetScanResult(targetActionType);
            if (result == null || result.Text.IsNullOrEmpty())
            {
                Injection.Resolve<IToast>().ShowToastError("Failed to scan code.");
                return null;
            }

            return result.Text;
        }

        /// <summary>
        /// Scans and validates an unlock code, then opens the screen for the ActionType the server
        /// returned. That type can differ from targetActionType, which is only used for the reset
        /// prompts and passed along to the scanner and validator. Action types without a case do
        /// nothing.
        /// </summary>
        async public static Task TryGetScanView(eActionType targetActionType = eActionType.None)
        {
            // Declared here so the IsOpen out parameters and the later GetPrimaryPage calls can
            // share the same variables.
            TreatmentPlanListVM tpListVM = null;
            PaymentPlanListVM paymentPlanListVM = null;
            //checkin reset check for tp and pp reset
            if (targetActionType == eActionType.Treatplan && TreatmentPlanVC.IsOpen(out var page_, out tpListVM))
            {
                // Declining the prompt ends the whole method before the camera is opened.
                if (!await tpListVM.DisplayOkCancel("Reset View", $"Would you like to reset this view?\nAny current Treatment Plans will be removed from this device."))
                {
                    return;
                }
                // Replacing the detail page with a new CheckinPage takes the open treatment plan
                // list off screen before the new scan.
                NavigationManager.Inst.SetDetailPage(new CheckinPage());
            }
            // Same reset check as above, for an open payment plan list.
            if (targetActionType == eActionType.Payplan && PaymentPlanVC.IsOpen(out var page__, out paymentPlanListVM))
            {
                if (!await paymentPlanListVM.DisplayOkCancel("Reset View", $"Would you like to reset this view?\nAny current Payment Plans will be removed from this device."))
                {
                    return;
                }
                NavigationManager.Inst.SetDetailPage(new CheckinPage());
            }

            // Null covers a denied camera permission, a failed scan and a failed validation, each
            // already reported to the user.
            MobileDataByteX dataBytes = await TryGetScannedUnlockResult(targetActionType);
            if (dataBytes == null)
            {
                return;
            }

            switch (dataBytes.ActionType)
            {
                case eActionType.Treatplan:
                    {
                        // GetPrimaryPage supplies both the page to show and its view model, which
                        // the following lines fill in.
                        NavigationManager.Inst.SetDetailPage(TreatmentPlanVC.GetPrimaryPage(out tpListVM));
                        tpListVM.PatNum = dataBytes.PatNum;
                        await tpListVM.ShowLoadingPage($"Saving PDF");
                        // The PDF is named after MobileDataByteNum and saved in the professional
                        // folder. An empty returned path means the save failed, so loading is
                        // hidden and nothing else happens.
                        string result = await StorageManager.TrySavePdfAsync(dataBytes.MobileDataByteNum.ToString(), Convert.FromBase64String(dataBytes.RawBase64Data), DirectoryType.SecureProfessionalFolder);
                        if (result.IsNullOrEmpty())
                        {
                            await tpListVM.HideLoadingPage();
                            return;
                        }
                        await tpListVM.ShowLoadingPage($"Opening Treatment Plan page");
                        // The tag is base64 text decoded as UTF-8 and split on "###". Field 0 is
                        // passed as a string, field 1 is the treatment plan number, field 2 is a
                        // bool and field 3 is a tick count for the creation DateTime. Empty
                        // entries are dropped, so an empty field moves later fields down one
                        // index. For example, "Plan###42###True###5" gives TreatPlanNum 42 and
                        // SigIsTopaz true.
                        List<string> splitString = Encoding.UTF8.GetString(Convert.FromBase64String(dataBytes.RawBase64Tag)).Split(new[] { "###" }, StringSplitOptions.RemoveEmptyEntries).ToList<string>();
                        await TreatmentPlanListVM.PassTpToViewModel(dataBytes.PatNum,
                                                                        splitString[0],
                                                                        result,
                                                                        long.Parse(splitString[1]),        //TreatPlanNum  
                                                                        bool.Parse(splitString[2]),         //SigIsTopaz  
                                                                        new DateTime(long.Parse(splitString[3])));       //Date of creation   
                        //we are assuming that since they're scanning QR code they already validated code and PritaVia.eClipboard.Patient.CheckinStart is open
                        await TrySetTreatmentPlanMobileAppDevice(MasterVM.ValidationResult.MobileAppDeviceNum, long.Parse(splitString[1]));
                        // TrySetTreatmentPlanMobileAppDevice shows its own toast on failure and
                        // does not throw, so loading is hidden either way.
                        await tpListVM.HideLoadingPage();
                        break;
                    }
                case eActionType.Payment:
                    {
                        // The payment branch needs only the patient number; the payload and tag
                        // are not read.
                        NavigationManager.Inst.SetDetailPage(new PatientPaymentPage(dataBytes.PatNum));
                        break;
                    }
                case eActionType.Bridge:
                    {
                        // Without the patient record the flow cannot set the check-in patient, so
                        // it stops with a toast.
                        var patient = await Injection.Resolve<IPatientInfo>().GetPatient(dataBytes.PatNum); //Get PatientX from WebServicePritaVia
                        if(patient == null)
                        {
                            Injection.Resolve<IToast>().ShowToastError("Patient not found...", ToastLength.Short);
                            return;
                        }
                        await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(patient.PatNum);
                        // Stays 0 unless the tag is parsed below, and 0 is then passed to
                        // ShowPerioList as the user override.
                        long userId = 0;
                        // The tag is parsed as a user number only when there is no data payload.
                        // For example, tag text "17" gives userId 17, while a non-numeric tag
                        // stops the flow with a toast. When a payload exists, the tag is not read.
                        if (dataBytes.RawBase64Data.IsNullOrEmpty() && !long.TryParse(Encoding.UTF8.GetString(Convert.FromBase64String(dataBytes.RawBase64Tag)), out userId))
                        {
                            Injection.Resolve<IToast>().ShowToastError("Failed to retrieve Brightfield user...", ToastLength.Short);
                            return;
                        }
                        // No payload means the perio exam list opens; a payload names one exam to
                        // edit.
                        if (dataBytes.RawBase64Data.IsNullOrEmpty())
                        {
                            await ShowPerioList(patient, userId);
                            break;
                        }
                        // Get the perioX object from webservice
                        byte[] decodedBytes = Convert.FromBase64String(dataBytes.RawBase64Data);
                        // The payload is JSON for a single long exam number, e.g. text "123"
                        // becomes 123.
                        var examNum = JsonConvert.DeserializeObject<long>(Encoding.UTF8.GetString(decodedBytes));
                        // The exam and its measurements come back in one call and are handed
                        // together to the edit page.
                        var perioExamAndMeasureX = await Injection.Resolve<IPerio>().GetPerioExamXAndMeasureX(examNum);
                        await ShowPerioEdit(patient, perioExamAndMeasureX.ExamX, perioExamAndMeasureX.ListMeasureX);
                        break;
                    }
                case eActionType.Payplan:
                    {
                        NavigationManager.Inst.SetDetailPage(PaymentPlanVC.GetPrimaryPage(out paymentPlanListVM));
                        paymentPlanListVM.PatNum = dataBytes.PatNum;
                        await paymentPlanListVM.ShowLoadingPage($"Saving PDF");
                        // Same save-and-stop-on-empty-path rule as the treatment plan branch, but
                        // into the payment plan folder.
                        string resultR = await StorageManager.TrySavePdfAsync(dataBytes.MobileDataByteNum.ToString(), Convert.FromBase64String(dataBytes.RawBase64Data), DirectoryType.SecurePaymentPlanFolder);
                        if (resultR.IsNullOrEmpty())
                        {
                            await paymentPlanListVM.HideLoadingPage();
                            return;
                        }
                        await paymentPlanListVM.ShowLoadingPage($"Opening Payment Plan page");
                        // Tag fields: 0 is the payment plan number, 1 is a tick count for the plan
                        // date and 2 is the customer reference. For example, "88###5###REF1" gives
                        // plan 88 and custRef "REF1".
                        List<string> splitStringPay = Encoding.UTF8.GetString(Convert.FromBase64String(dataBytes.RawBase64Tag)).Split(new[] { "###" }, StringSplitOptions.RemoveEmptyEntries).ToList<string>();
                        await PaymentPlanListVM.PassPayPlanToViewModel(dataBytes.PatNum,
                                                                        resultR,
                                                                        Convert.ToInt64(splitStringPay[0]),        //paymentPlanNum  
                                                                        new DateTime(long.Parse(splitStringPay[1])),        //paymentPlanDate 
                                                                        splitStringPay[2]);        //custRef
                        // Field 0 is parsed a second time here, giving the same payment plan
                        // number passed above.
                        await TrySetPaymentPlanMobileAppDevice(MasterVM.ValidationResult.MobileAppDeviceNum, long.Parse(splitStringPay[0]));

                        await paymentPlanListVM.HideLoadingPage();
                        break;
                    }
                case eActionType.Clinician:
                    {
                        // Tag fields: 0 is an integer login flag, 1 is the mobile app device
                        // number and 2 is the exam sheet number, e.g. "1###55###900".
                        List<string> splitStringClinician = Encoding.UTF8.GetString(Convert.FromBase64String(dataBytes.RawBase64Tag)).Split(new[] { "###" }, StringSplitOptions.RemoveEmptyEntries).ToList<string>();
                        // This guards against fewer than three fields, since index 2 (sheetNum)
                        // is also read below.
                        if (splitStringClinician.Count < 3)
                        {
                            // A short tag ends the flow silently, with no toast.
                            return;
                        }
                        // Any integer other than 0 means auto-login, so "2" is also true, while a
                        // non-integer makes int.Parse throw.
                        bool autologin = Convert.ToBoolean(int.Parse(splitStringClinician[0]));
                        long mobileAppDeviceNum = long.Parse(splitStringClinician[1]);
                        long sheetNum = long.Parse(splitStringClinician[2]);
                        // Created before login so the same instance can be given to the page and
                        // then used to select the patient.
                        ClinicianHomeVM clinicianHomeVm = new ClinicianHomeVM();
                        if (autologin)
                        {
                            await Injection.Resolve<IUserOD>().AutoLogin(mobileAppDeviceNum);
                        }
                        else
                        {
                            // This is a static method, so the instance method ValidateClinical is
                            // reached through the injected IViewManager.
                            if (!await Injection.Resolve<IViewManager>().ValidateClinical())
                            {
                                Injection.Resolve<IToast>().ShowToastError("Failed to login the user. Please try again.");
                                return;
                            }

                        }
                        NavigationManager.Inst.SetDetailPage(new ClinicianHomePage(clinicianHomeVm));
                        // The patient is selected on the clinician home page before the exam sheet
                        // list is pushed over it.
                        await clinicianHomeVm.AutoSelectPatient(dataBytes.PatNum);
                        ExamSheetListVM examListVM = null;
                        // The selection lambda captures the examListVM variable itself, so it sees
                        // the view model assigned by this call when a sheet is selected later.
                        var page = ExamSheetVC.GetPrimaryPage(out examListVM, async (sheet) => await OnExamSheetSelected(sheet, examListVM));
                        await NavigationManager.Inst.PushAsync(page, false);
                        // False means the sheet number is not in the loaded list. The sheet is
                        // then fetched on its own, its PDF is saved, and it is passed to the list
                        // view model.
                        var success = await examListVM.SetSelectedItem(sheetNum);
                        if (!success)
                        {
                            var sheetX = await Injection.Resolve<IExamSheet>().GetOneSheetX(sheetNum);
                            var result = await StorageManager.TrySavePdfAsync(dataBytes.MobileDataByteNum.ToString(), Convert.FromBase64String(dataBytes.RawBase64Data), DirectoryType.SecureFile);
                            await examListVM.PassExamSheetToVM(sheetX, false);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// The sheet's LocalPath works as a per-sheet cache: once set, the page opens without
        /// downloading.
        /// </summary>
        async public static Task OnExamSheetSelected(SheetX sheet, ViewModelBase vm)
        {
            string rawBase64 = "";
            if (!sheet.LocalPath.IsNullOrEmpty())
            {
                // A sheet already downloaded opens at once.
                await ExamSheetVC.OpenSecondaryPage(sheet, false);
                return;
            }

            // The error callbacks only show alerts, and on failure the sheet is neither saved nor
            // opened.
            if (!await ConnectionManager.Inst.RunWebMethod(
                async () =>
                {
                    // Fetches the sheet's PDF as base64 text; any failure leaves the sheet
                    // unchanged and only shows an alert.
                    rawBase64 = await Injection.Resolve<ICheckinStart>().GetPdfForSheet(sheet.SheetNum);
                },
                async (webEx) =>
                {
                    await vm.DisplayAlert("Error", "A connection error occurred while getting the PDF for the patient's exam sheets. Make sure your device is connected to the Internet.", "OK");
                },
                async (xamEx) =>
                {
                    await vm.DisplayAlert("Error", xamEx.Message, "OK");
                },
                async (ex) =>
                {
                    await vm.DisplayAlert("Error", "An unknown error occurred while getting the PDF for the patient's exam sheets.", "OK");
                }
            ))
            {
                return;
            }

            // The file is named after the sheet description. An empty returned path leaves
            // LocalPath empty, so the next selection downloads again.
            sheet.LocalPath = await StorageManager.TrySavePdfAsync(sheet.Description, Convert.FromBase64String(rawBase64), DirectoryType.SecureFile);
            await ExamSheetVC.OpenSecondaryPage(sheet, false);
        }


        //Can throw WebException and XamException
        public static async Task TrySetTreatmentPlanMobileAppDevice(long mobileAppDeviceNum, long treatmentPlanNum)
        {
            // Filled by the error callback that runs; the second callback keeps the raw message.
            string error = "";
            // A failure only shows a toast; the caller carries on either way.
            if (!await ConnectionManager.Inst.RunWebMethod(
                    async () => { await Injection.Resolve<ICheckinStart>().SetTreatmentPlanMobileAppDevice(mobileAppDeviceNum, treatmentPlanNum); },
                    async (e) => { error = $"Error while attempting to assign mobile app device to treatment plan: {e.Message}"; },
                    async (e) => { error = $"{e.Message}"; },
                    async (e) => { error = $"Error while attempting to assign mobile app device to treatment plan: {e.Message}"; }
                    )
                )
            {
                Injection.Resolve<IToast>().ShowToastError(error);
            }
        }

        /// <summary>
        /// Follows the same pattern as TrySetTreatmentPlanMobileAppDevice, but calls
        /// SetPaymentPlanMobileAppDevice.
        /// </summary>
        public static async Task TrySetPaymentPlanMobileAppDevice(long mobileAppDeviceNum, long paymentPlanNum)
        {
            string error = "";
            // A failure only shows a toast; the scan flow hides its loading page and continues
            // either way.
            if (!await ConnectionManager.Inst.RunWebMethod(
                    async () => { await Injection.Resolve<ICheckinStart>().SetPaymentPlanMobileAppDevice(mobileAppDeviceNum, paymentPlanNum); },
                    async (e) => { error = $"Error while attempting to assign mobile app device to treatment plan: {e.Message}"; },
                    async (e) => { error = $"{e.Message}"; },
                    async (e) => { error = $"Error while attempting to assign mobile app device to treatment plan: {e.Message}"; }
                    )
                )
            {
                Injection.Resolve<IToast>().ShowToastError(error);
            }
        }


        /// <returns>
        /// If the user cancels out, this will return null.
        /// </returns>
        public static async Task<Pages.Common.PatientPaymentValues> ShowPaymentEntry(long patNum, IEnumerable<XChargeCreditCardX> listCreditCards)
        {
            // The view model is kept in a local so its Result and PaymentResult can be read after
            // the popup push is awaited.
            var ptxVm = new PatientPaymentEntryVM(patNum, listCreditCards);
            var page = new PatientPaymentEntryPage(ptxVm);
            await NavigationManager.Inst.PushPopupAsync(page);
            // Cancel gives null. Any other result returns whatever the view model holds in
            // PaymentResult.
            if (ptxVm.Result == MessageBoxResult.Cancel)
            {
                //"Canceled"
                return null;
            }

            return ptxVm.PaymentResult;
        }

        /// <summary>
        /// Just displays a browser for content. Any styling needed to the content may need to be added to path in webAddress
        /// This also has been used for Television Control which already styles it differently. If we use it for non TV might need to update the media call for iFrame to be full screen.
        /// </summary>
        public static async Task OpenWebViewPopup(string path)
        {
            var ptxVm = new ODWebViewPopupVM(path);
            var page = new ODWebViewPopupView(ptxVm);
            await NavigationManager.Inst.PushPopupAsync(page);
        }

        public static async Task<bool> OpenNonODWebView(string source, bool showReload = false, string labelText = "", bool hasCheckbox = false)
        {
            // The popup's options come straight from the arguments. The return value is the
            // checkbox state read from the view model after the push is awaited.
            var ptxVm = new WebViewPopupVM(source, showReload, labelText, hasCheckbox);
            var page = new WebViewPopupView(ptxVm);
            await NavigationManager.Inst.PushPopupAsync(page, true);
            return ptxVm.CheckboxIsChecked;
        }

        public static async Task<bool> ShowSignatureBox(Action<string> onSignatureCompleted, string title)
        {
            // Draw mode returns the drawing as a string. An empty result counts as no signature,
            // so the callback is not called and false is returned.
            string pic = await NavigationManager.Inst.ShowInputBox(title, InputBoxMode.Draw, "");
            if (pic.IsNullOrEmpty())
            {
                return false;
            }
            else
            {
                // The callback runs before true is returned, so the caller gets the signature
                // before the result.
                onSignatureCompleted(pic);
                return true;
            }
        }


        async public static Task<ProviderX> GetProviderSelection(List<ProviderX> listProviders)
        {
            // The selected provider is read from the view model after the popup push is awaited.
            var provSelectVm = new ProviderSelectVM(listProviders);
            await NavigationManager.Inst.PushPopupAsync(new ProviderSelectPage(provSelectVm));
            return provSelectVm.SelectedProvider;
        }

        async public static Task ShowOperatoryPreview(AppointmentsVM apptVm, OperatoryVM op, DateTime date)
        {
            var page = new OperatoryPreviewPopup(new OperatoryPreviewVM(apptVm, op, date));
            await NavigationManager.Inst.PushPopupAsync(page, false);
        }

        async public static Task ShowPerioList(PatientX patient, long eClipboardUserNumOverride = 0)
        {
            // The default user override of 0 is the value the Bridge scan branch passes when it
            // parses no user number.
            await NavigationManager.Inst.PushAsync(new PerioExamListPage(patient, eClipboardUserNumOverride), false);
        }

        async public static Task ShowPerioEdit(PatientX patient, PerioExamX exam, List<PerioMeasureX> listMeasures)
        {
            await NavigationManager.Inst.PushAsync(new PerioExamEditPage(patient, exam, listMeasures), false);
        }

        async public static Task OpenReportFilters(List<ReportParamBindable> listSheetFieldBindables)
        {
            // The binding context is set before the push, so the popup is bound from the start.
            var p = new ReportFilters();
            p.BindingContext = new ReportFiltersVM(listSheetFieldBindables);
            await NavigationManager.Inst.PushPopupAsync(p, false);
        }

        /// <summary>
        /// Returns true at once when a clinical user is already logged in and no override is given.
        /// Otherwise it shows a login or PIN popup, and after a successful login it may ask for a
        /// new PIN. A failed PIN creation logs the user out and returns false.
        /// </summary>
        public async Task<bool> ValidateClinical(LoginPopupTypeEnum loginTypeOverride = LoginPopupTypeEnum.None)
        {
            if (Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn(true) && loginTypeOverride == LoginPopupTypeEnum.None)
            {
                return true;
            }

            // The popup calls this delegate with user name, password, PIN and PIN confirmation;
            // each mode reads only the arguments it needs.
            Func<string, string, string, string, Task<bool>> action = null;
            LoginPopupTypeEnum typeEnum = LoginPopupTypeEnum.Login;
            string msg = "eClipboard Clinical Login";
            string btnText1 = "Login";

            int pinLength = PreferenceXamCache.Inst.PinLength;

            // Full login is chosen when no user is stored (CurUserNum <= 0) or when the override
            // asks for Login or UpdatePIN.
            if (PreferenceXamCache.Inst.CurUserNum <= 0 || loginTypeOverride == LoginPopupTypeEnum.Login || loginTypeOverride == LoginPopupTypeEnum.UpdatePIN)
            {
                typeEnum = LoginPopupTypeEnum.Login;
                // Login mode ignores the two PIN arguments.
                action = async (User, Pass, Pin, PinC) =>
                {
                    return await Injection.Resolve<IUserOD>().Login(User, Pass);
                };
            }
            else if (PreferenceXamCache.Inst.CurUserPINExpirey <= DateTime.Now && !string.IsNullOrWhiteSpace(PreferenceXamCache.Inst.Pin))
            {
                // PIN mode is used only after the PIN expiry has passed and a PIN is stored.
                // Biometric success renews the expiry and skips the popup. For example, a
                // frequency of 15 sets the expiry to 15 minutes from now.
                if (PreferenceXamCache.Inst.IsBioAuthEnabled)
                {
                    var tryBioAuth = await Injection.Resolve<IBioAuthentication>().TryValidateWithBioAuth();

                    if (tryBioAuth.Item1)
                    {
                        PreferenceXamCache.Inst.CurUserPINExpirey = DateTime.Now.AddMinutes(PreferenceXamCache.Inst.PinExpireyFrequency);
                        return true;
                    }
                }

                // Reached when biometrics are off or fail, so the user falls back to typing the
                // PIN.
                typeEnum = LoginPopupTypeEnum.Pin;
                msg = "eClipboard Clinical Verification";
                btnText1 = "Verify";

                action = (User, Pass, Pin, PinC) =>
                {
                    // The PIN must parse as an int before VerifyPIN is called. For example, "12a4"
                    // returns false without reaching VerifyPIN.
                    if (int.TryParse(Pin, out _) && Injection.Resolve<IUserOD>().VerifyPIN(Pin))
                    {
                        return Task.FromResult(true);
                    }
                    return Task.FromResult(false);
                };
            }

            LoginPopupVM lpvm = new LoginPopupVM(typeEnum, msg, btnText1, action, pinLength);
            var page = new LoginPopupView(lpvm);
            await NavigationManager.Inst.PushModalAsync(page);
            // Cancel or back ends validation with false before any PIN creation is offered.
            if (lpvm.messageBoxResult == MessageBoxResult.Cancel) //if user presses cancel or back
            {
                return false;
            }

            // With C# precedence this reads: (no PIN stored and PinExpireyFrequency > 0) or an
            // UpdatePIN override. For example, an empty PIN with frequency 0 and no override skips
            // PIN creation.
            if ((string.IsNullOrWhiteSpace(PreferenceXamCache.Inst.Pin)) && PreferenceXamCache.Inst.PinExpireyFrequency > 0 || loginTypeOverride == LoginPopupTypeEnum.UpdatePIN) //check if they can use pin
            {
                if (lpvm.isValidated)
                {
                    typeEnum = LoginPopupTypeEnum.UpdatePIN;
                    msg = "Create PIN for eClipboard Clinical";
                    btnText1 = "Create";
                    // The PIN must be numeric and match its confirmation, otherwise this throws.
                    // The user name comes from the first popup, and the password from this one.
                    action = (User, Pass, Pin, PinC) =>
                    {
                        bool isPinNumberFormat = int.TryParse(Pin, out int pinInt);
                        bool pinMatches = Pin == PinC;

                        if (!isPinNumberFormat || !pinMatches)
                        {
                            throw new Exception("Pin is either in an incorrect format, or doesn't match.");
                        }

                        return Injection.Resolve<IUserOD>().CreatePin(lpvm.UserName, Pass, Pin);
                    };

                    LoginPopupVM lpvm2 = new LoginPopupVM(typeEnum, msg, btnText1, action, pinLength);
                    var page2 = new LoginPopupView(lpvm2);
                    await NavigationManager.Inst.PushModalAsync(page2);

                    // A failed or cancelled PIN creation logs the user out and copies the failure
                    // to lpvm, so the method returns false even though the first login succeeded.
                    if (!lpvm2.isValidated)
                    {
                        await Injection.Resolve<IUserOD>().Logout();
                        lpvm.isValidated = lpvm2.isValidated;
                    }
                }
            }
            return lpvm.isValidated;
        }

        /// <summary>
        /// Shows the selected-patient bubble in the page's title area on clinical pages and returns
        /// true only when the bubble is installed; otherwise it clears that area where it can.
        /// </summary>
        public async Task<bool> TrySetupClinicalPatientDisplay(Page page)
        {
            // Non-PageBase pages and the main menu return before SetButtonTitle is called, so
            // their title area is left untouched.
            if (!(page is PageBase) || page is MainMenuPage)
            {
                return false;
            }

            bool IsClinical = false;
            try
            {
                // A view model type without XamPageAttribute makes the cast give null, so reading
                // IsClinical throws and the catch returns false. A null BindingContext ends the
                // same way.
                IsClinical = ((XamPageAttribute)Attribute.GetCustomAttribute(page.BindingContext.GetType(), typeof(XamPageAttribute))).IsClinical;
            }
            catch (Exception)
            {
                //catch "Object 'BypassAuthVM' has no attribute associated with XamPageAttribute".
                return false;
            }

            if (!IsClinical)
            {
                return false;
            }

            PageBase pageBase = (PageBase)page;
            var isPatAppTarget = PersistentProperties.AppCur == AlvoNorTarget.eClipboard;
            var isClinicalUserLoggedIn = Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn();
            var isSelectedPatientNotNul = PreferenceXamCache.Inst.CurPatNum != 0;
            var isByodSession = PersistentProperties.IsByodSession;            //MainMenu_Loaded() - checking if byod session so that we hide the patient button and Patient Information section.

            // All four must hold: the eClipboard app target, not a BYOD session, a selected
            // patient (CurPatNum not 0) and a logged-in clinical user.
            if (isPatAppTarget && !isByodSession && isSelectedPatientNotNul && isClinicalUserLoggedIn)
            {
                //Only populate the patient information if not populated yet or if the selected patient changed.

                if (CachedPatientSelectedBubble == null || CachedPatientSelectedBubble.Patient.PatNum != PreferenceXamCache.Inst.CurPatNum)
                {
                    // Fetches the patient and picture only when the cache is rebuilt; the picture
                    // may come from ImageCache through GetImageSourceForPatNum.
                    var patientCur = await Injection.Resolve<IPatientInfo>().GetPatient(PreferenceXamCache.Inst.CurPatNum);
                    var imgSource = await GetImageSourceForPatNum(patientCur.PatNum);
                    CachedPatientSelectedBubble = new PatientSelectedBubbleView(patientCur, imgSource);
                }

                // Each page gets its own copy built from the cached bubble, and the tap command is
                // attached to that copy only.
                var source = new PatientSelectedBubbleView(CachedPatientSelectedBubble);
                // The tap reads CachedPatientSelectedBubble when it runs, so it uses whichever
                // patient is cached at that moment.
                source.OnTapCommand = new AsyncCommand(async () =>
                {
                    PatientSelectedBubbleActionsPopup pagePopup = new PatientSelectedBubbleActionsPopup(CachedPatientSelectedBubble.Patient, page, CachedPatientSelectedBubble.PatientImageRaw);
                    if (!await NavigationManager.Inst.CanNavigate(pagePopup))
                    {
                        return;
                    }
                    await NavigationManager.Inst.PushPopupAsync(pagePopup, false);
                });
                pageBase.SetButtonTitle(true, source);
                return true;
            }

            // Clears the title area so a page that no longer qualifies does not keep an old
            // bubble.
            pageBase.SetButtonTitle(false, null);

            return false;
        }

        /// <summary>
        /// Checks ImageCache first, then downloads the picture and caches it, returning null when
        /// no picture is available or the download fails.
        /// </summary>
        public async Task<byte[]> GetImageSourceForPatNum(long PatNum)
        {
            Tuple<byte[], string> imageInfo = null;

            var image = Injection.ResolveCache<ImageCache<long, string>>().GetImageBytes(PatNum);
            var patImageExists = Injection.ResolveCache<ImageCache<long, string>>().GetInformation(PatNum);

            // Only entries whose information is "PatientImage" count. GetSelectedDocument stores
            // entries in the same cache with a file path as information, so a document stored
            // under the same number is not returned as a picture.
            if (image != null && patImageExists == "PatientImage")
            {
                return image;
            }

            try
            {
                // Any exception from the download, including one from RunUntilCompletion, gives
                // null instead of reaching the caller.
                await ConnectionManager.Inst.RunUntilCompletion(async () => { imageInfo = await Injection.Resolve<IPatientInfo>().GetPatientPicture(PatNum); });
            }
            catch (Exception)
            {
                return null;
            }

            if (imageInfo == null || imageInfo.Item1 == null)
            {
                return null;
            }

            // The "PatientImage" marker lets the check above return these bytes on the next call.
            Injection.ResolveCache<ImageCache<long, string>>().StoreImage(PatNum, imageInfo.Item1, "PatientImage");

            return imageInfo.Item1;
        }

        async public static Task GetSelectedDocument(DocumentX docX, ViewModelBase vm)
        {
            // The extension is lowercased and compared with the description of each
            // SupportedDocTypes value, e.g. "Scan.PDF" is checked as ".pdf".
            bool isSupportedFile = Enum.GetValues(typeof(SupportedDocTypes)).Cast<SupportedDocTypes>().Select(x => x.GetDescription()).ToList().Contains(Path.GetExtension(docX.FileName).ToLower());
            if (!isSupportedFile)
            {
                // The toast shows the extension in its original case.
                Injection.Resolve<IToast>().ShowToastError($"{Path.GetExtension(docX.FileName)} files are not currently supported.");
                return;
            }
            await vm.ShowLoadingPage($"Getting document.");
            var memoryStream = Injection.ResolveCache<ImageCache<long, string>>().GetImage(docX.DocNum);
            var storedPath = Injection.ResolveCache<ImageCache<long, string>>().GetInformation(docX.DocNum);
            // A download happens when nothing is cached or when the cached information has no
            // directory part. A bare marker such as "PatientImage" also has an empty directory
            // name, so such an entry is downloaded as well.
            if (memoryStream == null || (memoryStream != null && Path.GetDirectoryName(storedPath) == "")) //indicating that it was a pdf with secure client storage
            {
                // Replaced by the web result; a null result is handled below.
                MobileDataByteX dataBytes = new MobileDataByteX();
                string error = "";
                if (!await ConnectionManager.Inst.RunWebMethod(
                    async () =>
                    {
                        dataBytes = await Injection.Resolve<ICheckinStart>().GetMobileDataByteDocument(docX.DocNum);
                    },
                    async (webEx) =>
                    {
                        error = "A connection error occurred while retrieving the document. Make sure your device is connected to the Internet.";
                    },
                    async (xamEx) =>
                    {
                        error = xamEx.Message;
                    },
                    async (ex) =>
                    {
                        error = "An unknown error occurred while retrieving the document.";
                    }))
                {
                    await vm.HideLoadingPage();
                    Injection.Resolve<IToast>().ShowToastError(error);
                    return;
                }
                // A null response is reported to the user as the file being too large.
                if (dataBytes == null)
                {
                    await vm.HideLoadingPage();
                    Injection.Resolve<IToast>().ShowToastError($"File size is too large to download.");
                    return;
                }

                byte[] rawBytes = Convert.FromBase64String(dataBytes.RawBase64Data);
                // Field 0 of the decoded tag holds the file name used for saving.
                var splitString = Encoding.UTF8.GetString(Convert.FromBase64String(dataBytes.RawBase64Tag)).Split(new[] { "###" }, StringSplitOptions.RemoveEmptyEntries).ToList<string>();
                string fileName = "";
                string fileExtension = "";
                try
                {
                    // The first tag field is split at its last '.' into a name and an extension.
                    // If this throws, the name is split from docX.FileName the same way.
                    var splitFileInfo = splitString[0];
                    // Splits at the last '.', e.g. "xray.final.jpg" gives lastDot 10, name
                    // "xray.final" and extension "jpg". A name without '.' makes Substring throw,
                    // and so does a tag with no fields, and both fall to the catch.
                    int lastDot = splitFileInfo.LastIndexOf('.');
                    fileName = splitFileInfo.Substring(0, lastDot);
                    fileExtension = splitFileInfo.Substring(lastDot + 1);

                }
                catch
                {
                    // Applies the same last-dot split to the document's own file name.
                    var splitFileInfo = docX.FileName;
                    int lastDot = splitFileInfo.LastIndexOf('.');
                    fileName = splitFileInfo.Substring(0, lastDot);
                    fileExtension = splitFileInfo.Substring(lastDot + 1);
                }

                // Saved into the public folder; an empty path stops the flow with a toast.
                var storedFilePath = await StorageManager.TrySaveFileAsync(fileName, fileExtension, rawBytes, DirectoryType.SecurePublicFolder);
                if (storedFilePath.IsNullOrEmpty())
                {
                    await vm.HideLoadingPage();
                    Injection.Resolve<IToast>().ShowToastError($"Document could not be found.", ToastLength.Short);
                    return;
                }
                Tuple<byte[], string> data = new Tuple<byte[], string>(rawBytes, storedFilePath);
                // Stores the bytes with the file path as information, so the next call for this
                // document takes the else branch.
                Injection.ResolveCache<ImageCache<long, string>>().StoreImage(docX.DocNum, data.Item1, data.Item2);
            }
            else
            {
                // Reached when the cached information is a real path; the file may have been
                // removed since.
                var filePath = Injection.ResolveCache<ImageCache<long, string>>().GetInformation(docX.DocNum);
                if (!File.Exists(filePath))
                {
                    // Rebuilds the file from cached bytes using the old name, e.g. a path ending
                    // "report.pdf" gives "report" and "pdf".
                    var docName = Path.GetFileNameWithoutExtension(filePath);
                    var docExtension = Path.GetExtension(filePath).TrimStart('.');
                    var memStreamBytes = memoryStream.ToArray();
                    var storedFilePath = await StorageManager.TrySaveFileAsync(docName, docExtension, memStreamBytes, DirectoryType.SecurePublicFolder);
                    if (storedFilePath.IsNullOrEmpty())
                    {
                        await vm.HideLoadingPage();
                        Injection.Resolve<IToast>().ShowToastError($"Document could not be found.", ToastLength.Short);
                        return;
                    }
                    // The cache entry is updated to the new path, which may differ from the old
                    // one.
                    Injection.ResolveCache<ImageCache<long, string>>().StoreImage(docX.DocNum, memStreamBytes, storedFilePath);
                }
            }
            // Opens the viewer once the file is on disk, then hides the loading page.
            await FileViewerVC.OpenSecondaryPage(docX, false);
            await vm.HideLoadingPage();
        }
    }
}
