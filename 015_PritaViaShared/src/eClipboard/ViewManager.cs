/*
 * Scans a QR unlock code, checks it with a web call, and opens the treatment plan, payment, perio
 * or payment plan screen named by the returned action type. Control runs from TryGetScanView to
 * TryGetScannedUnlockResult to TryGetScannerResult, then back into a switch that decodes the
 * base64 payload and tag of the result. The popup helpers build a view model, push a page bound to
 * it, and read their result from that view model once the awaited push completes. The static
 * SplitPageController fields hold shared list/detail setups, and TryGetScanView uses the treatment
 * plan and payment plan ones to detect open views and build their pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenneRen;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
using Xamarin.Forms;
using PritaVia.Shared.Pages.Common;
using Rg.Plugins.Popup.Services;
using PritaVia.Shared.eClipboard.Staff;
using Xamarin.Essentials;
using PritaVia.Shared.Pages.Staff;
using Newtonsoft.Json;

namespace PritaVia.Shared.eClipboard
{
    public static class ViewManager
    {
        /// <summary>
        /// Checks camera permission, scans, then verifies the code through a web call with a
        /// loading message. It returns null if permission is denied, the scan yields nothing, or
        /// the web call fails; only the last case shows an error toast here.
        /// </summary>
        public static async Task<MobileDataByteX> TryGetScannedUnlockResult(eActionType targetActionType = eActionType.None)
        {
            //Check to see if CameraPermission is denied, will pop a permission prompting page if so
            bool camPermGranted = await NavigationManager.Inst.GetTopViewModel().PermissionIsGranted<Permissions.Camera>(displayDeniedMessage:true,showLoadingPage:true);
            // A denied permission aborts before the scanner is ever opened, so callers simply see
            // null.
            if (!camPermGranted) return null;

            string rawQrScanResult = await TryGetScannerResult(targetActionType);

            // TryGetScannerResult has already shown its own toast for a failed scan, so this
            // returns without a second message.
            if (rawQrScanResult.IsNullOrEmpty())
            {
                return null;
            }

            // Assigned only inside the web-call lambda, so it holds a value only when the call
            // reports success.
            MobileDataByteX dataBytes = null;

            // Filled by whichever failure callback runs; the second callback keeps the bare
            // exception message while the other two add a prefix.
            string error = "";
            bool result;
            result = await ConnectionManager.Inst.RunWebMethodShowLoading(NavigationManager.Inst.GetTopViewModel(), "Verifying Unlock Code...",
                   async () =>
                   {
                       dataBytes = await Injection.Resolve<Patient.ICheckinStart>().IsValidUnlockCode(rawQrScanResult,targetActionType);
                   },
                   async (e) =>
                   {
                       error = "Error while attempting retrieve the unlock code:" + e.Message;
                   },
                   async (e) =>
                   {
                       error = e.Message;
                   },
                   async (e) =>
                   {
                       error = "Error while attempting retrieve the unlock code: " + e.Message;
                   }
               );
            if (!result)
            {
                Injection.Resolve<IToast>().ShowToastError(error, ToastLength.Long);
                return null;
            }

            // The success toast is skipped for perio codes and on iOS; every other verified code
            // shows the scanned text.
            if (dataBytes.ActionType != eActionType.Perio && Device.RuntimePlatform != Device.iOS) Injection.Resolve<IToast>().ShowToastSuccess("Successfully unlocked with code: " + rawQrScanResult, ToastLength.Long);
            return dataBytes;
        }

        /// <summary>
        /// Returns the scanned text, or null after an error toast when the scanner gives no result
        /// or an empty string.
        /// </summary>
        public static async Task<string> TryGetScannerResult(eActionType targetActionType = eActionType.None)
        {
            ZXing.Result scannedResult = await Injection.Resolve<IOdCodeScanner>().GetScanResult(targetActionType);
            if (scannedResult == null || scannedResult.Text.IsNullOrEmpty())
            {
                Injection.Resolve<IToast>().ShowToastError("Failed to scan code.", ToastLength.Long);
                return null;
            }
            return scannedResult.Text;
        }

        /// <summary>
        /// Entry point for unlocking a view by scan. For a treatment plan or payment plan target
        /// whose view is already open, the user must confirm a reset first; cancelling returns
        /// before any scan, and confirming swaps the detail page to CheckinPage. Dispatch then
        /// follows the action type in the verified result, and any type without a case does
        /// nothing.
        /// </summary>
        public static async Task TryGetScanView(eActionType targetActionType = eActionType.None)
        {
            // IsOpen fills these through ref; the list view models are filled again later by
            // GetPrimaryPage before they are used.
            Page secondPage = null;
            TreatmentPlanListVM treatListVM = null;
            PaymentPlanListVM payPlanListVM = null;
            if (targetActionType == eActionType.Treatment && TreatmentPlanVC.IsOpen(ref secondPage, ref treatListVM))
            {
                bool hasConfirmed = await treatListVM.DisplayOkCancel("Reset View",
                    "Would you like to reset this view?\nAny current Treatment Plans will be removed from this device.");
                if (!hasConfirmed)
                {
                    return;
                }
                NavigationManager.Inst.SetDetailPage(new CheckinPage());
            }
            if (targetActionType == eActionType.PaymentPlan && PaymentPlanVC.IsOpen(ref secondPage, ref payPlanListVM))
            {
                bool hasConfirmed = await payPlanListVM.DisplayOkCancel("Reset View",
                    "Would you like to reset this view?\nAny current Payment Plans will be removed from this device.");
                if (!hasConfirmed)
                {
                    return;
                }
                NavigationManager.Inst.SetDetailPage(new CheckinPage());
            }

            // A null result means the failure was already reported, so nothing further happens.
            MobileDataByteX dataBytes = await TryGetScannedUnlockResult(targetActionType);
            if (dataBytes == null)
            {
                return;
            }

            // Shared by the two PDF-saving cases; an empty path after saving means the save
            // failed.
            string pdfFilePath = "";
            switch (dataBytes.ActionType)
            {
                case eActionType.Treatment:
                    // GetPrimaryPage assigns treatListVM through ref, so it is set before PatNum
                    // and the loading page are used.
                    NavigationManager.Inst.SetDetailPage(TreatmentPlanVC.GetPrimaryPage(ref treatListVM));
                    treatListVM.PatNum = dataBytes.PatNum;
                    await treatListVM.ShowLoadingPage("Saving PDF");

                    // RawBase64Data carries the PDF bytes in base64; they are saved under the
                    // MobileDataByteNum as the name in the External directory. On failure the
                    // loading page is hidden before returning so it does not stay on screen.
                    pdfFilePath = await StorageManager.TrySavePdfAsync(dataBytes.MobileDataByteNum.ToString(), Convert.FromBase64String(dataBytes.RawBase64Data), DirectoryType.External);
                    if (pdfFilePath.IsNullOrEmpty())
                    {
                        await treatListVM.HideLoadingPage();
                        return;
                    }

                    await treatListVM.ShowLoadingPage("Opening Treatment Plan page");
                    // The tag decodes to UTF-8 text with fields split on "###", and empty fields
                    // are dropped. Index 0 is passed as a string, 1 is the treatment plan number,
                    // 2 a boolean and 3 the ticks of a DateTime. For example, "A###42###true###0"
                    // gives "A", 42, true and DateTime ticks 0; with fewer than four fields the
                    // indexing throws.
                    List<string> dataBase64Values = Encoding.UTF8.GetString(Convert.FromBase64String(dataBytes.RawBase64Tag)).Split(new string[] { "###" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    await TreatmentPlanListVM.PassTpToViewModel(dataBytes.PatNum, dataBase64Values[0], pdfFilePath, Int64.Parse(dataBase64Values[1]),
                        Boolean.Parse(dataBase64Values[2]), new DateTime(Int64.Parse(dataBase64Values[3])));
                    // Links this device to the plan after the view model has it; a failure here
                    // only shows a toast and the view stays open.
                    await ViewManager.TrySetTreatmentPlanMobileAppDevice(MasterVM.ValidationResult.MobileAppDeviceNum, Int64.Parse(dataBase64Values[1]));
                    await treatListVM.HideLoadingPage();
                    break;

                case eActionType.Payment:
                    // Payment needs no payload decoding; the page is built from the patient number
                    // alone.
                    NavigationManager.Inst.SetDetailPage(new PatientPaymentPage(dataBytes.PatNum));
                    break;

                case eActionType.Perio:
                    // A missing patient stops the flow before the device patient is changed.
                    PatientX patientX = await Injection.Resolve<IPatientInfo>().GetPatient(dataBytes.PatNum);
                    if (patientX == null)
                    {
                        Injection.Resolve<IToast>().ShowToastError("Patient not found...", ToastLength.Short);
                        return;
                    }
                    // Sets the device patient before the perio pages are pushed.
                    await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(patientX.PatNum);
                    long userNumLong = 0;
                    // With no data payload, the tag must decode to a user number as text, else the
                    // flow stops with an error. With a payload present, the tag is not read and
                    // userNumLong stays 0.
                    if (dataBytes.RawBase64Data.IsNullOrEmpty() && !Int64.TryParse(Encoding.UTF8.GetString(Convert.FromBase64String(dataBytes.RawBase64Tag)), out userNumLong))
                    {
                        Injection.Resolve<IToast>().ShowToastError("Failed to retrieve MeldaRel user...", ToastLength.Short);
                        return;
                    }
                    // An empty payload opens the exam list for the user from the tag; otherwise
                    // the payload names one exam to edit.
                    if(dataBytes.RawBase64Data.IsNullOrEmpty()) await ViewManager.ShowPerioList(patientX, userNumLong);
                    else
                    {
                        // The payload is base64 of JSON for a single long, so a decoded "17" gives
                        // exam number 17, whose exam and measures are then fetched.
                        long examNum = JsonConvert.DeserializeObject<long>(Encoding.UTF8.GetString(Convert.FromBase64String(dataBytes.RawBase64Data)));
                        PerioExamXAndMeasureX examXAndMeasures = await Injection.Resolve<IPerio>().GetPerioExamXAndMeasureX(examNum);
                        await ViewManager.ShowPerioEdit(patientX, examXAndMeasures.ExamX, examXAndMeasures.ListMeasureX);
                    }
                    break;

                case eActionType.PaymentPlan:
                    // Same sequence as the treatment plan case, except the PDF goes to the
                    // PlatformBrowsable directory.
                    NavigationManager.Inst.SetDetailPage(PaymentPlanVC.GetPrimaryPage(ref payPlanListVM));
                    payPlanListVM.PatNum = dataBytes.PatNum;
                    await payPlanListVM.ShowLoadingPage("Saving PDF");

                    pdfFilePath = await StorageManager.TrySavePdfAsync(dataBytes.MobileDataByteNum.ToString(), Convert.FromBase64String(dataBytes.RawBase64Data), DirectoryType.PlatformBrowsable);
                    if (pdfFilePath.IsNullOrEmpty())
                    {
                        await payPlanListVM.HideLoadingPage();
                        return;
                    }

                    await payPlanListVM.ShowLoadingPage("Opening Payment Plan page");
                    // Here the tag fields are the payment plan number at index 0, DateTime ticks
                    // at index 1 and a string at index 2; the number is reused to link the device
                    // below.
                    List<string> dataBase64Values2 = Encoding.UTF8.GetString(Convert.FromBase64String(dataBytes.RawBase64Tag)).Split(new string[] { "###" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    await PaymentPlanListVM.PassPayPlanToViewModel(dataBytes.PatNum, pdfFilePath, Int64.Parse(dataBase64Values2[0]), new DateTime(Int64.Parse(dataBase64Values2[1])), dataBase64Values2[2]);
                    await ViewManager.TrySetPaymentPlanMobileAppDevice(MasterVM.ValidationResult.MobileAppDeviceNum, Int64.Parse(dataBase64Values2[0]));
                    await payPlanListVM.HideLoadingPage();
                    break;
            }
        }

        /// <summary>
        /// Links a mobile device to a treatment plan through the web method without a loading page.
        /// Failure only produces a toast, and nothing is returned, so the caller always carries on.
        /// </summary>
        public static async Task TrySetTreatmentPlanMobileAppDevice(Int64 mobileAppDeviceNum, Int64 treatmentPlanNum)
        {
            string error = "";
            bool result;
            result = await ConnectionManager.Inst.RunWebMethod(
                   async () =>
                   {
                       await Injection.Resolve<Patient.ICheckinStart>().SetTreatmentPlanMobileAppDevice(mobileAppDeviceNum, treatmentPlanNum);
                   },
                   async (e) =>
                   {
                       error = "Error while attempting to assign mobile app device to treatment plan: " + e.Message;
                   },
                   async (e) =>
                   {
                       error = e.Message;
                   },
                   async (e) =>
                   {
                       error = "Error while attempting to assign mobile app device to treatment plan: " + e.Message;
                   }
               );
            if (!result)
            {
                Injection.Resolve<IToast>().ShowToastError(error, ToastLength.Long);
            }
        }

        /// <summary>
        /// Same as the treatment plan version but for a payment plan; errors surface only as a
        /// toast.
        /// </summary>
        public static async Task TrySetPaymentPlanMobileAppDevice(Int64 mobileAppDeviceNum, Int64 paymentPlanNum)
        {
            string error = "";
            bool result;
            result = await ConnectionManager.Inst.RunWebMethod(
                   async () =>
                   {
                       await Injection.Resolve<Patient.ICheckinStart>().SetPaymentPlanMobileAppDevice(mobileAppDeviceNum, paymentPlanNum);
                   },
                   async (e) =>
                   {
                       error = "Error while attempting to assign mobile app device to payment plan: " + e.Message;
                   },
                   async (e) =>
                   {
                       error = e.Message;
                   },
                   async (e) =>
                   {
                       error = "Error while attempting to assign mobile app device to payment plan: " + e.Message;
                   }
               );
            if (!result)
            {
                Injection.Resolve<IToast>().ShowToastError(error, ToastLength.Long);
            }
        }

        /// <summary>
        /// Returns null when the entry view model ends with Cancel, otherwise the payment values it
        /// collected.
        /// </summary>
        public static async Task<PatientPaymentValues> ShowPaymentEntry(long patNum, IEnumerable<XChargeCreditCardX> listCreditCards)
        {
            PatientPaymentEntryVM patPayEntryVM = new PatientPaymentEntryVM(patNum, listCreditCards);
            PatientPaymentEntryPage paymentEntryPage = new PatientPaymentEntryPage(patPayEntryVM);
            await NavigationManager.Inst.PushPopupAsync(paymentEntryPage);
            if (patPayEntryVM.Result == MessageBoxResult.Cancel)
            {
                return null;
            }
            return patPayEntryVM.PaymentResult;
        }

        public static async Task OpenWebViewPopup(string path)
        {
            ODWebViewPopupView popup = new ODWebViewPopupView(new ODWebViewPopupVM(path));
            await NavigationManager.Inst.PushPopupAsync(popup);
        }

        /// <summary>
        /// The return value is the checkbox state on the view model once the awaited popup push
        /// finishes.
        /// </summary>
        public static async Task<bool> OpenNonODWebView(string source, bool showReload = false, string labelText = "", bool hasCheckbox = false)
        {
            WebViewPopupVM webViewVM = new WebViewPopupVM(source, showReload: showReload, labelText: labelText, hasCheckbox: hasCheckbox);
            WebViewPopupView popup = new WebViewPopupView(webViewVM);
            await NavigationManager.Inst.PushPopupAsync(popup);
            return webViewVM.CheckboxIsChecked;
        }

        /// <summary>
        /// An empty or null signature returns false without calling the callback; otherwise the
        /// callback receives the signature string and true is returned.
        /// </summary>
        public static async Task<bool> ShowSignatureBox(Action<string> onSignatureCompleted, string title)
        {
            string stringSig = await NavigationManager.Inst.ShowInputBox(title, InputBoxMode.Signature);
            if (stringSig.IsNullOrEmpty())
                return false;

            onSignatureCompleted(stringSig);
            return true;
        }

        /// <summary>
        /// Returns whatever provider the view model holds after the popup push, which may be null
        /// if none was selected.
        /// </summary>
        public static async Task<ProviderX> GetProviderSelection(List<ProviderX> listProviders)
        {
            ProviderSelectVM provSelectVm = new ProviderSelectVM(listProviders);
            await NavigationManager.Inst.PushPopupAsync(new ProviderSelectPage(provSelectVm));
            return provSelectVm.SelectedProvider;
        }

        public static async Task ShowOperatoryPreview(AppointmentsVM apptVm, OperatoryVM op, DateTime date)
        {
            OperatoryPreviewPopup popup = new OperatoryPreviewPopup(new OperatoryPreviewVM(apptVm, op, date));
            await NavigationManager.Inst.PushPopupAsync(popup,false);
        }

        /// <summary>
        /// The default of 0 applies when no user is given; the scan flow passes the user number
        /// decoded from the tag.
        /// </summary>
        public static async Task ShowPerioList(PatientX patient, long eClipboardUserNumOverride = 0)
        {
            await NavigationManager.Inst.PushAsync(new PerioExamListPage(patient, eClipboardUserNumOverride), false);
        }

        public static async Task ShowPerioEdit(PatientX patient, PerioExamX exam, List<PerioMeasureX> listMeasures)
        {
            await NavigationManager.Inst.PushAsync(new PerioExamEditPage(patient, exam, listMeasures), false);
        }

        public static async Task OpenReportFilters(List<ReportParamBindable> listSheetFieldBindables)
        {
            // The view model is attached through BindingContext instead of a constructor argument.
            ReportFilters reportFilters = new ReportFilters() { BindingContext = new ReportFiltersVM(listSheetFieldBindables) };
            await NavigationManager.Inst.PushPopupAsync(reportFilters, false);
        }

        /// <summary>
        /// VC for Pharmacies should only ever be an NI
        /// </summary>
        public static SplitPageController<PharmaciesList, PharmacyView, PharmaciesListVM, PharmacyVM, PharmacyX> PharmaciesVC
            = new SplitPageController<PharmaciesList, PharmacyView, PharmaciesListVM, PharmacyVM, PharmacyX>
        {
            PagePrimaryTitle = "Pharmacies",
            GetSelectedItemTitle = (PharmacyX pharmacyX) => pharmacyX.StoreName
        };

        /// <summary>
        /// The selected-item title is the display first name followed by the last name.
        /// </summary>
        public static SplitPageController<PatientSearchList, PatientView, PatientSearchVM, PatientViewVM, PatientX> PatientSearchVC
            = new SplitPageController<PatientSearchList, PatientView, PatientSearchVM, PatientViewVM, PatientX>
            {
                PagePrimaryTitle = TabPageTitles.Patients.ToString(),
                GetSelectedItemTitle = (PatientX patientX) => $"{patientX.DisplayFirstName} {patientX.LName}"
            };

        /// <summary>
        /// When texting is not enabled in the cached settings, the primary page is replaced by
        /// SmsSignupPage. Both view models come from the shared SmsManager instance, so this
        /// controller uses that instance's list and conversation state.
        /// </summary>
        public static SplitPageController<SmsConversationListView, SmsConversationView, SmsConversationListVM, SmsConversationVM, ConversationItem> SmsMessagesVC
            = new SplitPageController<SmsConversationListView, SmsConversationView, SmsConversationListVM, SmsConversationVM, ConversationItem>
            {
                PagePrimaryTitle = TabPageTitles.Patients.ToString(),
                GetSelectedItemTitle = (ConversationItem conversationItem) => conversationItem.PatientName,
                PrimaryPageOverride = () => new SplitPageConditionalViewOverride(!Injection.ResolveCache<MobileCacheX>().HasTextingEnabled, new SmsSignupPage()),
                CreateVM1Override = () => SmsManager.Inst.ConversationListVM,
                CreateVM2Override = () => SmsManager.Inst.ConversationVM,

            };

        /// <summary>
        /// Menu items supply their own Title as the detail heading.
        /// </summary>
        public static SplitPageController<SettingsView, SettingsSecondaryView, SettingsVM, SettingsSecondaryVM, MenuItem> SettingsVC
            = new SplitPageController<SettingsView, SettingsSecondaryView, SettingsVM, SettingsSecondaryVM, MenuItem>
            {
                PagePrimaryTitle = "Settings",
                GetSelectedItemTitle = (MenuItem menuItem) => menuItem.Title
            };

        /// <summary>
        /// The detail heading is the description of the report's internal type.
        /// </summary>
        public static SplitPageController<ReportListView, ReportPage, ReportListVM, ReportVM, ReportRequestX> ReportsVC
            = new SplitPageController<ReportListView, ReportPage, ReportListVM, ReportVM, ReportRequestX>
            {
                PagePrimaryTitle = "Reports",
                GetSelectedItemTitle = (ReportRequestX report) => report.InternalType.GetDescription()
            };

        /// <summary>
        /// TryGetScanView calls IsOpen on this controller to offer a reset and GetPrimaryPage to
        /// obtain the list view model that receives scanned plans.
        /// </summary>
        public static SplitPageController<TreatmentPlanList, TreatmentPlanView, TreatmentPlanListVM, TreatmentPlanVM, TreatmentPlanX> TreatmentPlanVC
    = new SplitPageController<TreatmentPlanList, TreatmentPlanView, TreatmentPlanListVM, TreatmentPlanVM, TreatmentPlanX>
    {
                PagePrimaryTitle = "Treatment Plans",
                GetSelectedItemTitle = (TreatmentPlanX treatPlanX) => treatPlanX.Heading
    };

        /// <summary>
        /// Used by TryGetScanView the same way as TreatmentPlanVC, for scanned payment plans.
        /// </summary>
        public static SplitPageController<PaymentPlanList, PaymentPlanView, PaymentPlanListVM, PaymentPlanVM, PaymentPlanX> PaymentPlanVC
    = new SplitPageController<PaymentPlanList, PaymentPlanView, PaymentPlanListVM, PaymentPlanVM, PaymentPlanX>
    {
                PagePrimaryTitle = "Payment Plans",
                GetSelectedItemTitle = (PaymentPlanX payPlanX) => payPlanX.Heading
    };
    }
}
