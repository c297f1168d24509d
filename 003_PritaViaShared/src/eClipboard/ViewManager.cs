/*
 * Routes the mobile client from scanned codes, popups and clinician login to the right pages,
 * using Xamarin.Forms navigation through NavigationManager. For a QR scan, TryGetScannerResult
 * reads the raw text and TryGetScannedUnlockResult has the server verify it into a
 * MobileDataByteX. TryGetScanView then switches on the returned action type to save PDFs and open
 * treatment plan, payment plan, perio, payment or exam sheet pages, or to log in. Static
 * SplitPageController fields hold one shared list/detail controller per area, and the scan,
 * document and exam sheet flows open pages through them. Instance methods behind IViewManager run
 * the login and PIN popups, build the selected-patient bubble from a static cache, and share one
 * ImageCache between patient pictures and downloaded documents.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using PritaVia.Shared.Pages.Common;
using PritaVia.Shared.Pages.Staff;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using RenneRen.Extensions;
using Newtonsoft.Json;
using System.Net;
using ZXing;
using PritaVia.Base;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using System.Collections;
using SkiaSharp;

namespace PritaVia.Shared.eClipboard
{
    /// <summary>
    /// Most members are static and are called by type name, while the instance methods implement
    /// IViewManager and are reached through Injection.Resolve&lt;IViewManager&gt;(), as the scan
    /// login flow does for ValidateClinical.
    /// </summary>
    public class ViewManager : IViewManager
    {
        /// <summary>
        /// Holds the last bubble built for the current patient, so moving between pages for the
        /// same patient does not fetch the patient or picture again. TrySetupClinicalPatientDisplay
        /// replaces it when its patient's PatNum differs from PreferenceXamCache.Inst.CurPatNum,
        /// and the bubble tap command reads its Patient.
        /// </summary>
        public static PatientSelectedBubbleView CachedPatientSelectedBubble = null;

        /// <summary>
        /// Returns null when camera permission is refused, the scan yields no text, or server
        /// verification fails; the last two show an error toast first. Otherwise it returns the
        /// record the server decoded from the scanned text, which TryGetScanView dispatches on.
        /// </summary>
        public async static Task<MobileDataByteX> TryGetScannedUnlockResult(eActionType targetActionType = eActionType.Unassigned)
        {
            #region Permissions
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'Permissions.Camera' is unsupported on: 'android', 'maccatalyst'
            // Permission is checked before the scanner opens, so a refusal returns without
            // starting the camera or showing a toast here.
            if (!await NavigationManager.Inst.GetTopViewModel().PermissionIsGranted<Permissions.Camera>(true, true))
            {
                return null;
            }
#pragma warning restore CA1416
            #endregion Permissions
            string rawQrScanResult = await TryGetScannerResult(targetActionType);
            // TryGetScannerResult has already shown its failure toast, so this returns quietly.
            if (rawQrScanResult.IsNullOrEmpty())
            {
                return null;
            }

            // The lambdas passed below write into these two locals: the work lambda fills
            // dataBytes, and the exception handlers fill error with a message that matches the
            // exception type.
            MobileDataByteX dataBytes = null;
            string error = "";
            if (!await ConnectionManager.Inst.RunWebMethodShowLoading(NavigationManager.Inst.GetTopViewModel(), "Verifying Unlock Code...",
                async () => { dataBytes = await Injection.Resolve<ICheckinStart>().IsValidUnlockCode(rawQrScanResult, targetActionType); },
                async (WebException e) => { error = "Error while attempting retrieve the unlock code:" + e.Message; },
                async (XamException e) => { error = e.Message; },
                async (Exception e) => { error = "Error while attempting retrieve the unlock code: " + e.Message; }
            ))
            {
                // Reached when RunWebMethodShowLoading reports failure; error then holds whichever
                // handler message was written.
                Injection.Resolve<IToast>().ShowToastError(error);
                return null;
            }

            //Checkin start will throw the success message
            if (dataBytes.ActionType != eActionType.Checkin)
            {
                // The toast echoes the raw scanned text back to the user.
                Injection.Resolve<IToast>().ShowToastSuccess("Successfully unlocked with code: " + rawQrScanResult);
            }
            return dataBytes; 
        }

        /// <summary>
        /// Wraps the registered IOdCodeScanner. A null result and a result with empty text are both
        /// treated as a failed scan, toasted and turned into null, so callers only need one
        /// null-or-empty check.
        /// </summary>
        public async static Task<string> TryGetScannerResult(eActionType targetActionType = eActionType.Unassigned)
        {
            Result result = await Injection.Resolve<IOdCodeScanner>().GetScanResult(targetActionType);
            if (result == null || result.Text.IsNullOrEmpty())
            {
                Injection.Resolve<IToast>().ShowToastError("Failed to scan code.");
                return null;
            }
            return result.Text;
        }

        /// <summary>
        /// Entry point for the scan button. Before scanning, it offers to reset an open treatment
        /// plan or payment plan view unless the scan targets that same plan type; declining stops
        /// before the camera opens. It then scans, verifies, and branches on the action type the
        /// server returned. Most branches decode RawBase64Tag from base64 to UTF-8 text and split
        /// it on "###" into positional fields.
        /// </summary>
        public async static Task TryGetScanView(eActionType targetActionType = eActionType.Unassigned)
        {
            // The branch is chosen from the server's ActionType, not from targetActionType, which
            // only goes to the scanner and the unlock check.
            eActionType actionType = eActionType.Unassigned;
            TreatmentPlanListVM tpListVM = null;
            PaymentPlanListVM payPlanVM = null;
            Page currentPage = null;
            // IsOpen fills tpListVM, which supplies the confirm dialog. Only a scan not aimed at
            // treatment plans asks, so re-scanning a treatment plan keeps the open view.
            if (targetActionType != eActionType.Treatplan && TreatmentPlanVC.IsOpen(out currentPage, out tpListVM))
            {
                bool x = await tpListVM.DisplayOkCancel("Reset View", "Would you like to reset this view?\nAny current Treatment Plans will be removed from this device.");
                if (!x)
                {
                    return;
                }
                // Replacing the detail page with CheckinPage removes the open plan view before the
                // new scan starts.
                NavigationManager.Inst.SetDetailPage(new CheckinPage());
            }
            // Both checks can run one after the other when both views are open; declining either
            // one ends the method.
            if (targetActionType != eActionType.PaymentPlan && PaymentPlanVC.IsOpen(out currentPage, out payPlanVM))
            {
                bool x = await payPlanVM.DisplayOkCancel("Reset View", "Would you like to reset this view?\nAny current Payment Plans will be removed from this device.");
                if (!x)
                {
                    return;
                }
                NavigationManager.Inst.SetDetailPage(new CheckinPage());
            }

            // Null already covers permission refusal, an empty scan and a failed verification,
            // each of which was reported where it happened.
            MobileDataByteX mdbXScan = await TryGetScannedUnlockResult(targetActionType);
            if (mdbXScan == null)
            {
                return;
            }
            actionType = mdbXScan.ActionType;

            switch (actionType)
            {
                case eActionType.Unassigned: //invalid rawQrScanResult
                    return;
                case eActionType.Treatplan:

                    // GetPrimaryPage hands back the list VM through its out parameter; that VM
                    // gets the patient number and shows loading overlays while the PDF is stored.
                    NavigationManager.Inst.SetDetailPage(ViewManager.TreatmentPlanVC.GetPrimaryPage(out tpListVM));
                    tpListVM.PatNum = mdbXScan.PatNum;
                    await tpListVM.ShowLoadingPage("Saving PDF");
                    // The PDF is named by MobileDataByteNum, its bytes come from RawBase64Data,
                    // and it goes to the TreatmentPlans directory. An empty path hides the overlay
                    // and stops without a toast here.
                    string treatPlanPath = await StorageManager.TrySavePdfAsync(mdbXScan.MobileDataByteNum.ToString(), Convert.FromBase64String(mdbXScan.RawBase64Data), DirectoryType.TreatmentPlans);
                    if (treatPlanPath.IsNullOrEmpty())
                    {
                        await tpListVM.HideLoadingPage();
                        return;
                    }
                    await tpListVM.ShowLoadingPage("Opening Treatment Plan page");
                    // Expected tag layout: field 0 is passed on as text, field 1 as a long plan
                    // number, field 2 as a bool, and field 3 as a tick count for the DateTime. For
                    // example, "A###42###True###<ticks>" passes "A", 42 and true. Fewer than four
                    // fields or unparsable values make the index or Parse calls throw.
                    List<string> openTpVals = Encoding.UTF8.GetString(Convert.FromBase64String(mdbXScan.RawBase64Tag))
                        .Split(new string[] { "###" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    await TreatmentPlanListVM.PassTpToViewModel(tpListVM.PatNum, openTpVals[0], treatPlanPath, long.Parse(openTpVals[1]), bool.Parse(openTpVals[2]), new DateTime(long.Parse(openTpVals[3])));
                    // Links this device's MobileAppDeviceNum from MasterVM.ValidationResult to the
                    // plan number in field 1. On a false result, the helper toasts and returns
                    // normally, so the overlay below is still hidden.
                    await TrySetTreatmentPlanMobileAppDevice(MasterVM.ValidationResult.MobileAppDeviceNum, long.Parse(openTpVals[1]));
                    await tpListVM.HideLoadingPage();
                    break;
                case eActionType.Payment:
                    // Payment needs no decoded data; the page is opened for the scanned patient
                    // only.
                    NavigationManager.Inst.SetDetailPage(new PatientPaymentPage(mdbXScan.PatNum));
                    break;
                case eActionType.Checkin:
                    // Check-in first resolves the scanned patient number; if the patient is
                    // unknown, a long toast is shown and nothing else happens.
                    PatientX patX = await Injection.Resolve<IPatientInfo>().GetPatient(mdbXScan.PatNum);
                    if (patX == null)
                    {
                        Injection.Resolve<IToast>().ShowToastError("Patient not found...", ToastLength.Long);
                        return;
                    }
                    // The device's patient is set before any perio page is opened.
                    await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(patX.PatNum);
                    // Stays 0 when RawBase64Data is present; in that branch the tag is not read as
                    // a user number.
                    long userNumToPass = 0;
                    if (mdbXScan.RawBase64Data.IsNullOrEmpty())
                    {
                        //No perio data, meaning this base64Encoded data is actually the userNum the dentist signed in on the tablet with.
                        if (!long.TryParse(Encoding.UTF8.GetString(Convert.FromBase64String(mdbXScan.RawBase64Tag)), out userNumToPass))
                        {
                            Injection.Resolve<IToast>().ShowToastError("Failed to retrieve MeldaRel user...", ToastLength.Long);
                            return;
                        }
                    }
                    // The same emptiness test picks the page. Without data, the perio exam list
                    // opens with the scanned user number. With data, the bytes are JSON for a
                    // single long exam number; for example, text "57" becomes 57, and that exam
                    // and its measures are fetched and opened for editing.
                    if (mdbXScan.RawBase64Data.IsNullOrEmpty())
                    {
                        //Pass through the clinicians userNum they signed in with on the tablet so perio exams can be attributed to that userNum.
                        await ShowPerioList(patX, userNumToPass);
                    }
                    else
                    {
                        byte[] bytes = Convert.FromBase64String(mdbXScan.RawBase64Data);
                        string serializedPerioExamX = Encoding.UTF8.GetString(bytes);
                        long perioExamNum = JsonConvert.DeserializeObject<long>(serializedPerioExamX);
                        PerioExamXAndMeasureX perioExamMeasures = await Injection.Resolve<IPerio>().GetPerioExamXAndMeasureX(perioExamNum);

                        await ViewManager.ShowPerioEdit(patX, perioExamMeasures.ExamX, perioExamMeasures.ListMeasureX);
                    }
                    break;
                case eActionType.PaymentPlan:

                    // Mirrors the treatment plan branch but writes to the PaymentPlans directory
                    // and uses a different tag layout: field 0 is the long plan number, field 1 a
                    // tick count, and field 2 text passed last.
                    NavigationManager.Inst.SetDetailPage(ViewManager.PaymentPlanVC.GetPrimaryPage(out payPlanVM));
                    payPlanVM.PatNum = mdbXScan.PatNum;
                    await payPlanVM.ShowLoadingPage("Saving PDF");
                    string payPlanPath = await StorageManager.TrySavePdfAsync(mdbXScan.MobileDataByteNum.ToString(), Convert.FromBase64String(mdbXScan.RawBase64Data), DirectoryType.PaymentPlans);
                    if (payPlanPath.IsNullOrEmpty())
                    {
                        await payPlanVM.HideLoadingPage();
                        return;
                    }
                    await payPlanVM.ShowLoadingPage("Opening Payment Plan page");
                    List<string> openPayPlanVals = Encoding.UTF8.GetString(Convert.FromBase64String(mdbXScan.RawBase64Tag))
                        .Split(new string[] { "###" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    await PaymentPlanListVM.PassPayPlanToViewModel(mdbXScan.PatNum, payPlanPath, long.Parse(openPayPlanVals[0])
                        , new DateTime(long.Parse(openPayPlanVals[1])), openPayPlanVals[2]);
                    // Uses the plan number from field 0 to link this device to the payment plan,
                    // with the same toast-and-continue handling as the treatment plan case.
                    await TrySetPaymentPlanMobileAppDevice(MasterVM.ValidationResult.MobileAppDeviceNum, long.Parse(openPayPlanVals[0]));
                    await payPlanVM.HideLoadingPage();
                    break;
                case eActionType.Login:
                    // Login tag layout: an integer auto-login flag, a user number, and a number
                    // used to pick an exam sheet. For example, "1###12###34" gives auto-login on,
                    // user 12 and sheet selector 34.
                    List<string> listVals = Encoding.UTF8.GetString(Convert.FromBase64String(mdbXScan.RawBase64Tag))
                                                    .Split(new string[] { "###" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    // With fewer than three fields, the method returns without a message.
                    if (listVals.Count < 3)
                    {
                        //invalid setup
                        return;
                    }
                    // The flag is parsed as an integer first, so "0" is false and any non-zero
                    // value such as "2" is true, while text like "True" throws in Int32.Parse.
                    bool autoLoginIsEnabled = Convert.ToBoolean(Int32.Parse(listVals[0]));
                    long userNum = Int64.Parse(listVals[1]);
                    long patNum = Int64.Parse(listVals[2]);

                    // The VM is created before login so the same instance can back the home page
                    // and then receive AutoSelectPatient.
                    ClinicianHomeVM clinicHomeVM = new ClinicianHomeVM();
                    if (autoLoginIsEnabled)
                    {
                        // Auto-login uses the scanned user number and shows no popup. The other
                        // path calls ValidateClinical with Default, which returns true at once
                        // when a clinical user is already logged in.
                        await Injection.Resolve<IUserOD>().AutoLogin(userNum);
                    }
                    else
                    {
                        bool isValidated = await Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.Default);
                        if (!isValidated)
                        {
                            Injection.Resolve<IToast>().ShowToastError("Failed to login the user. Please try again.");
                            return;
                        }
                    }
                    // The home page is shown with the scanned patient selected, then the exam
                    // sheet list is pushed on top of it without animation.
                    NavigationManager.Inst.SetDetailPage(new ClinicianHomePage(clinicHomeVM));
                    await clinicHomeVM.AutoSelectPatient(mdbXScan.PatNum);
                    ExamSheetListVM examListVM = null;
                    // The selection callback uses examListVM, which GetPrimaryPage assigns through
                    // its out parameter before any item can be selected.
                    Page examSheetPage = ViewManager.ExamSheetVC.GetPrimaryPage(out examListVM, async (SheetX sheet) =>
                    {
                        await ViewManager.OnExamSheetSelected(sheet, examListVM);
                    }, false);
                    await NavigationManager.Inst.PushAsync(examSheetPage, false);
                    // A third field of 0 leaves the list open with no sheet chosen.
                    if (patNum != 0)
                    {
                        bool success = await examListVM.SetSelectedItem(patNum);
                        //if clicking on ListView Item fails, then Get pdf and send directly to ViewModel;
                        if (!success)
                        {
                            // Fallback when list selection fails: fetch that one sheet, save the
                            // scanned PDF bytes to ExamSheets, record the path on the sheet, and
                            // hand it straight to the list VM.
                            SheetX sheetX = await Injection.Resolve<ICheckinStart>().GetSingleSheet(mdbXScan.PatNum, patNum);
                            string path = await StorageManager.TrySavePdfAsync(mdbXScan.MobileDataByteNum.ToString(), Convert.FromBase64String(mdbXScan.RawBase64Data), DirectoryType.ExamSheets);
                            sheetX.LocalPath = path;
                            await examListVM.PassExamSheetToVM(sheetX, true);
                        }
                    }
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Tells the server which device holds the treatment plan. Any failure becomes an error
        /// toast, and the method returns nothing, so callers cannot tell success from failure.
        /// </summary>
        public async static Task TrySetTreatmentPlanMobileAppDevice(long mobileAppDeviceNum, long treatmentPlanNum)
        {
            string error = "";
            if (!await ConnectionManager.Inst.RunWebMethod(
                async () =>
                {
                    await Injection.Resolve<ICheckinStart>().SetTreatmentPlanMobileAppDevice(mobileAppDeviceNum, treatmentPlanNum);
                },
                async (WebException e) => { error = "Error while attempting to assign mobile app " +
                    "device to treatment plan: " + e.Message; },
                async (XamException e) => { error = e.Message; },
                async (Exception e) => { error = "Error while attempting to assign mobile app device to treatment plan: " + e.Message; }
            ))
            {
                Injection.Resolve<IToast>().ShowToastError(error);
                return;
            }
        }

        /// <summary>
        /// Same pattern as the treatment plan version, for payment plans; failures are only
        /// reported by toast.
        /// </summary>
        public async static Task TrySetPaymentPlanMobileAppDevice(long mobileAppDeviceNum, long paymentPlanNum)
        {
            string error = "";
            if (!await ConnectionManager.Inst.RunWebMethod(
                async () =>
                {
                    await Injection.Resolve<ICheckinStart>().SetPaymentPlanMobileAppDevice(mobileAppDeviceNum, paymentPlanNum);
                },
                async (WebException e) => { error = "Error while attempting to assign mobile app " +
                    "device to payment plan: " + e.Message; },
                async (XamException e) => { error = e.Message; },
                async (Exception e) => { error = "Error while attempting to assign mobile app device to payment plan: " + e.Message; }
            ))
            {
                Injection.Resolve<IToast>().ShowToastError(error);
                return;
            }
        }

        /// <summary>
        /// The VM is read after the awaited push, so its Result and PaymentResult are whatever the
        /// popup left there. A Cancel result maps to null; any other result returns PaymentResult
        /// as it stands.
        /// </summary>
        public async static Task<PatientPaymentValues> ShowPaymentEntry(long patNum, IEnumerable<XChargeCreditCardX> listCreditCards)
        {
            PatientPaymentEntryVM vm = new PatientPaymentEntryVM(patNum, listCreditCards);
            var page = new PatientPaymentEntryPage(vm);
            await NavigationManager.Inst.PushPopupAsync(page, true);

            if (vm.Result == MessageBoxResult.Cancel)
            {
                return null;
            }

            return vm.PaymentResult;

        }

        /// <summary>
        /// Opens a popup web view for the given path; nothing is returned to the caller.
        /// </summary>
        public async static Task OpenWebViewPopup(string path)
        {
            ODWebViewPopupVM vm = new ODWebViewPopupVM(path);
            ODWebViewPopupView page = new ODWebViewPopupView(vm);

            await NavigationManager.Inst.PushPopupAsync(page);
        }

        /// <summary>
        /// Returns the checkbox state read from the VM after the popup push completes; when
        /// hasCheckbox is false, this is whatever the VM holds by default.
        /// </summary>
        public async static Task<bool> OpenNonODWebView(string source, bool showReload = false, string labelText = "", bool hasCheckbox = false)
        {
            WebViewPopupVM vm = new WebViewPopupVM(source, showReload, labelText, hasCheckbox);
            WebViewPopupView page = new WebViewPopupView(vm);

            await NavigationManager.Inst.PushPopupAsync(page);

            return vm.CheckboxIsChecked;
        }

        /// <summary>
        /// A null or empty signature counts as cancelled: the callback is not invoked and false is
        /// returned. Otherwise the signature text goes to the callback before true is returned.
        /// </summary>
        public async static Task<bool> ShowSignatureBox(Action<string> onSignatureCompleted, string title)
        {
            string signature = await NavigationManager.Inst.ShowInputBox(title, InputBoxMode.Signature);

            if (signature.IsNullOrEmpty())
            {
                return false;
            }

            onSignatureCompleted(signature);
            return true;
        }

        /// <summary>
        /// Returns whatever SelectedProvider holds on the VM once the popup push completes.
        /// </summary>
        public async static Task<ProviderX> GetProviderSelection(List<ProviderX> listProviders)
        {
            ProviderSelectVM provSelectVm = new ProviderSelectVM(listProviders);
            await NavigationManager.Inst.PushPopupAsync(new ProviderSelectPage(provSelectVm), true);

            return provSelectVm.SelectedProvider;
        }

        /// <summary>
        /// Shows a preview popup for one operatory on the given date, built from the appointments
        /// VM.
        /// </summary>
        public async static Task ShowOperatoryPreview(AppointmentsVM apptVm, OperatoryVM op, DateTime date)
        {
            var page = new OperatoryPreviewPopup(new OperatoryPreviewVM(apptVm, op, date));
            await NavigationManager.Inst.PushPopupAsync(page, false);
        }

        /// <summary>
        /// The override user number defaults to 0; the check-in scan passes the user number decoded
        /// from the tag.
        /// </summary>
        public async static Task ShowPerioList(PatientX patient, long eClipboardUserNumOverride = 0)
        {
            await NavigationManager.Inst.PushAsync(new PerioExamListPage(patient, eClipboardUserNumOverride), false);
        }

        /// <summary>
        /// Opens the editor for an existing exam with its measures already loaded by the caller.
        /// </summary>
        public async static Task ShowPerioEdit(PatientX patient, PerioExamX exam, List<PerioMeasureX> listMeasures)
        {
            await NavigationManager.Inst.PushAsync(new PerioExamEditPage(patient, exam, listMeasures), false);
        }

        /// <summary>
        /// The filters VM is set as BindingContext on the page itself before the popup is pushed.
        /// </summary>
        public async static Task OpenReportFilters(List<ReportParamBindable> listSheetFieldBindables)
        {
            ReportFilters page = new ReportFilters() { BindingContext = new ReportFiltersVM(listSheetFieldBindables) };

            await NavigationManager.Inst.PushPopupAsync(page, false);
        }

        #region Open Generic Pages
        /// <summary>
        /// Static controllers shared by the whole app. Each pairs a list view and a detail view
        /// with their VMs and item type, and GetSelectedItemTitle builds the detail title from the
        /// selected item, here the pharmacy's store name.
        /// </summary>
        public static SplitPageController<PharmaciesList, PharmacyView, PharmaciesListVM, PharmacyVM, PharmacyX> PharmaciesVC =
            new SplitPageController<PharmaciesList, PharmacyView, PharmaciesListVM, PharmacyVM, PharmacyX>()
            {
                PagePrimaryTitle = "Pharmacies",
                GetSelectedItemTitle = (PharmacyX pharmacyX) => { return pharmacyX.StoreName; },
            };
        /// <summary>
        /// The title is the display first name, a space, then the last name; for example, "Ann" and
        /// "Lee" give "Ann Lee".
        /// </summary>
        public static SplitPageController<PatientSearchList, PatientView, PatientSearchVM, PatientViewVM, PatientX> PatientSearchVC =
            new SplitPageController<PatientSearchList, PatientView, PatientSearchVM, PatientViewVM, PatientX>()
            {
                PagePrimaryTitle = TabPageTitles.Patients.ToString(),
                GetSelectedItemTitle = (PatientX patientX) => { return patientX.DisplayFirstName + " " + patientX.LName; },
            };
        /// <summary>
        /// Messaging reuses the Patients title and takes both VMs from SmsManager.Inst rather than
        /// creating new ones. The lambdas run when invoked rather than at static initialization, so
        /// the texting-enabled flag is read from the cached MobileCacheX each time; when texting is
        /// off, the signup page replaces the primary page.
        /// </summary>
        public static SplitPageController<SmsConversationListView, SmsConversationView, SmsConversationListVM, SmsConversationVM, ConversationItem> SmsMessagesVC =
            new SplitPageController<SmsConversationListView, SmsConversationView, SmsConversationListVM, SmsConversationVM, ConversationItem>()
            {
                PagePrimaryTitle = TabPageTitles.Patients.ToString(),
                GetSelectedItemTitle = (ConversationItem conversationItem) => { return conversationItem.PatientName; },
                PrimaryPageOverride = () => new SplitPageConditionalViewOverride(!Injection.ResolveCache<MobileCacheX>().HasTextingEnabled, new SmsSignupPage()),
                CreateVM1Override = () => SmsManager.Inst.ConversationListVM,
                CreateVM2Override = () => SmsManager.Inst.ConversationVM,
            };
        public static SplitPageController<SettingsView, SettingsSecondaryView, SettingsVM, SettingsSecondaryVM, MenuItem> SettingsVC =
            new SplitPageController<SettingsView, SettingsSecondaryView, SettingsVM, SettingsSecondaryVM, MenuItem>()
            {
                PagePrimaryTitle = "Settings",
                GetSelectedItemTitle = (MenuItem menuItem) => { return menuItem.Title; },
            };
        /// <summary>
        /// The title is the description attribute text of the report's InternalType.
        /// </summary>
        public static SplitPageController<ReportListView, ReportPage, ReportListVM, ReportVM, ReportRequestX> ReportsVC =
            new SplitPageController<ReportListView, ReportPage, ReportListVM, ReportVM, ReportRequestX>()
            {
                PagePrimaryTitle = "Reports",
                GetSelectedItemTitle = (report) => { return report.InternalType.GetDescription(); },
            };
        /// <summary>
        /// Marked IsClinical, as are the two clinical plan controllers below. GetSelectedDocument
        /// opens documents here once their file is on disk.
        /// </summary>
        public static SplitPageController<FileListView, FileViewerView, FileListVM, FileViewerVM, DocumentX> FileViewerVC =
            new SplitPageController<FileListView, FileViewerView, FileListVM, FileViewerVM, DocumentX>()
            {
                PagePrimaryTitle = "Images",
                GetSelectedItemTitle = (DocumentX document) => { return document.Description; },
                IsClinical = true,
            };
        /// <summary>
        /// Shares the list view and list VM with TreatmentPlanClinicalVC but shows a different
        /// detail view; the scan flow uses this controller.
        /// </summary>
        public static SplitPageController<TreatmentPlanList, TreatmentPlanView, TreatmentPlanListVM, TreatmentPlanVM, TreatmentPlanX> TreatmentPlanVC =
            new SplitPageController<TreatmentPlanList, TreatmentPlanView, TreatmentPlanListVM, TreatmentPlanVM, TreatmentPlanX>()
            {
                PagePrimaryTitle = "Treatment Plans",
                GetSelectedItemTitle = (TreatmentPlanX treatPlanX) => { return treatPlanX.Heading; },

            };
        /// <summary>
        /// The payment plan controller used by the scan flow; its title comes from the plan
        /// heading.
        /// </summary>
        public static SplitPageController<PaymentPlanList, PaymentPlanView, PaymentPlanListVM, PaymentPlanVM, PaymentPlanX> PaymentPlanVC =
           new SplitPageController<PaymentPlanList, PaymentPlanView, PaymentPlanListVM, PaymentPlanVM, PaymentPlanX>()
           {
               PagePrimaryTitle = "Payment Plans",
               GetSelectedItemTitle = (PaymentPlanX payPlanX) => { return payPlanX.Heading; },
           };

        /// <summary>
        /// Used by the scan login flow and by OnExamSheetSelected, which opens a sheet here only
        /// after its PDF has a local path.
        /// </summary>
        public static SplitPageController<ExamSheetListView, ExamSheetView, ExamSheetListVM, ExamSheetVM, SheetX> ExamSheetVC =
            new SplitPageController<ExamSheetListView, ExamSheetView, ExamSheetListVM, ExamSheetVM, SheetX>()
            {
                PagePrimaryTitle = "Exam Sheets",
                GetSelectedItemTitle = (SheetX sheetX) => { return sheetX.Description; },
            };

        /// <summary>
        /// Clinical variant of the treatment plan controller; only its detail view and VM differ
        /// from TreatmentPlanVC.
        /// </summary>
        public static SplitPageController<TreatmentPlanList, TreatPlanModuleSummaryView, TreatmentPlanListVM, TreatPlanModuleSummaryVM, TreatmentPlanX> TreatmentPlanClinicalVC =
            new SplitPageController<TreatmentPlanList, TreatPlanModuleSummaryView, TreatmentPlanListVM, TreatPlanModuleSummaryVM, TreatmentPlanX>()
            {
                PagePrimaryTitle = "Treatment Plans",
                GetSelectedItemTitle = (TreatmentPlanX treatPlanX) => { return treatPlanX.Heading; },
                IsClinical = true,
            };
        /// <summary>
        /// Clinical payment plan controller with its own list and summary views, titled from the
        /// plan heading.
        /// </summary>
        public static SplitPageController<PaymentPlanModuleListView, PaymentPlanModuleSummaryView, PaymentPlanModuleListVM, PaymentPlanModuleSummaryVM, PaymentPlanX> PaymentPlanClinicalVC =
            new SplitPageController<PaymentPlanModuleListView, PaymentPlanModuleSummaryView, PaymentPlanModuleListVM, PaymentPlanModuleSummaryVM, PaymentPlanX>()
            {
                PagePrimaryTitle = "Payment Plans",
                GetSelectedItemTitle = (PaymentPlanX paymentPlanX) => { return paymentPlanX.Heading; },
                IsClinical = true,
            };
        #endregion Open Generic Pages

        #region StaticWrappers
        /// <summary>
        /// Returns true at once when a clinical user is logged in and Default was requested.
        /// Otherwise it shows the full login popup when no user is stored or Login/ChangePIN is
        /// requested, or the PIN popup when the PIN has expired and a PIN is stored. If neither
        /// applies, the popup is built with the Login type and a null func. A PIN-creation popup
        /// may follow a successful login.
        /// </summary>
        public async Task<bool> ValidateClinical(LoginPopupTypeEnum loginTypeOverride = LoginPopupTypeEnum.Default)
        {
            if (Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn(true) && loginTypeOverride == LoginPopupTypeEnum.Default)
            {
                return true;
            }
            LoginPopupTypeEnum loginType = LoginPopupTypeEnum.Login;
            string headerText = "MeldaRel User Login";
            string confirmText = "Login";
            Func<string, string, string, string, Task<bool>> func = null;

            // The PIN length is passed to every popup built in this method.
            int pinLength = PreferenceXamCache.Inst.PinLength;
            if (PreferenceXamCache.Inst.CurUserNum <= 0 || loginTypeOverride == LoginPopupTypeEnum.Login || loginTypeOverride == LoginPopupTypeEnum.ChangePIN)
            {
                loginType = LoginPopupTypeEnum.Login;
                // Computed before the popup opens and captured by the lambda, so it reflects the
                // login state at that moment.
                bool isInitialLogin = !Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn(false);
                func = (string User, string Pass, string Pin, string PinC) => { return Injection.Resolve<IUserOD>().Login(User, Pass, isInitialLogin); };
            }
            else if (PreferenceXamCache.Inst.CurUserPINExpirey <= DateTime.Now && !string.IsNullOrWhiteSpace(PreferenceXamCache.Inst.Pin))
            {
                // A successful biometric check pushes the PIN expiry forward by
                // PinExpireyFrequency minutes and returns true with no popup; for example, 15 sets
                // expiry to now plus 15 minutes. A failed or disabled check falls through to the
                // PIN popup.
                if (PreferenceXamCache.Inst.IsBioAuthEnabled)
                {
                    var result = await Injection.Resolve<IBioAuthentication>().TryValidateWithBioAuth(true);
                    if (result.Item1)
                    {
                        PreferenceXamCache.Inst.CurUserPINExpirey = DateTime.Now.AddMinutes(PreferenceXamCache.Inst.PinExpireyFrequency);
                        return true;
                    }

                }

                loginType = LoginPopupTypeEnum.PIN;
                headerText = "MeldaRel Login";
                confirmText = "Verify";
                // A PIN is accepted only if it parses as an int and VerifyPIN agrees; "12ab" fails
                // the parse, so VerifyPIN is never called because of short-circuit evaluation.
                func = (string User, string Pass, string Pin, string PinC) => { return Task.FromResult(int.TryParse(Pin, out int _1) && Injection.Resolve<IUserOD>().VerifyPIN(Pin)); };
            }

            LoginPopupVM lpvm = new LoginPopupVM(loginType, headerText, confirmText, func, pinLength);
            LoginPopupView lpv = new LoginPopupView(lpvm);

            // The popup's outcome is read from its VM after the awaited push; a Cancel result ends
            // with false.
            await NavigationManager.Inst.PushModalAsync(lpv, true);
            if (lpvm.messageBoxResult == MessageBoxResult.Cancel)
            {
                return false;
            }

            //Change PIN on successful login
            if (((string.IsNullOrWhiteSpace(PreferenceXamCache.Inst.Pin) && PreferenceXamCache.Inst.PinExpireyFrequency > 0) || loginTypeOverride == LoginPopupTypeEnum.ChangePIN) && lpvm.isValidated)
            {
                // The creation popup runs only after a validated login, and only when no PIN is
                // stored with a positive expiry frequency or ChangePIN was requested.
                loginType = LoginPopupTypeEnum.ChangePIN;
                headerText = "Create PIN for BravaTec";
                confirmText = "Create";
                func = (string User, string Pass, string Pin, string PinC) =>
                {
                    // Numeric means int.TryParse succeeds. "0123" passes, but ten digits above
                    // 2147483647 fail, and so does a mismatched confirmation; both cases throw
                    // with the same message.
                    bool isPinOnlyNumbers = int.TryParse(Pin, out int _1);
                    bool doesPinMatch = Pin == PinC;
                    if (!isPinOnlyNumbers || !doesPinMatch)
                    {
                        throw new Exception("Pin is either in an incorrect format, or doesn't match.");
                    }
                    // The user name comes from the first popup's VM, so the PIN is created for the
                    // account that just logged in.
                    return Injection.Resolve<IUserOD>().CreatePin(lpvm.UserName, Pass, Pin);
                };

                LoginPopupVM lpvm2 = new LoginPopupVM(loginType, headerText, confirmText, func, pinLength);
                lpv = new LoginPopupView(lpvm2);

                await NavigationManager.Inst.PushModalAsync(lpv, true);

                // If PIN creation is cancelled or fails, the user is logged out and the first
                // popup's result is overwritten, so the method returns false.
                if (!lpvm2.isValidated)
                {
                    await Injection.Resolve<IUserOD>().Logout();
                    lpvm.isValidated = lpvm2.isValidated;
                }
            }

            // Reflects the first popup's validation unless a failed PIN creation cleared it above.
            return lpvm.isValidated;
        }

        /// <summary>
        /// Returns true only in BravaTec while a clinician is logged in. In that case, the patient
        /// bubble is shown on page types other than MainMenuPage.
        /// </summary>
        public async Task<bool> TrySetupClinicalPatientDisplay(Page page)
        {
            if (!(page is PageBase) || page is MainMenuPage) //return immediately for main menu page.
            {
                return false;
            }
            PageBase pageBase = (PageBase)page;

            // The bubble logic runs only for the one app target with a clinician logged in; any
            // other case clears the button and right menu below.
            bool isBravaTec = PersistentProperties.AppCur == AlvoNorTarget.BravaTec;
            bool isClinicianLoggedIn = Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn(false);
            if (isBravaTec && isClinicianLoggedIn)
            {
                // CurPatNum 0 means no patient, and the title button is then set with a null
                // bubble.
                bool isPatientSelected = PreferenceXamCache.Inst.CurPatNum != 0;
                PatientSelectedBubbleView patientSelectedBubble = null;
                if (isPatientSelected)
                {
                    // The cache is rebuilt only when the current patient changed, fetching the
                    // patient and its picture; the picture may be null when the fetch fails.
                    if (CachedPatientSelectedBubble == null || CachedPatientSelectedBubble.Patient.PatNum != PreferenceXamCache.Inst.CurPatNum)
                    {
                        PatientX curPat = await Injection.Resolve<IPatientInfo>().GetPatient(PreferenceXamCache.Inst.CurPatNum);
                        byte[] patImageBytes = await GetImageSourceForPatNum(curPat.PatNum);
                        CachedPatientSelectedBubble = new PatientSelectedBubbleView(curPat, patImageBytes);
                    }
                    // Each page gets its own view copied from the cached one, rather than sharing
                    // the cached instance.
                    patientSelectedBubble = new PatientSelectedBubbleView(CachedPatientSelectedBubble);

                    // Each tap builds a new actions flyout for the cached patient, installs it as
                    // the page's right menu body and context, then opens the right menu through
                    // IViewManager; reentrance is allowed.
                    patientSelectedBubble.OnTapCommand = new AsyncCommand(async () =>
                    {
                        ContentViewBase menuBody = new PatientSelectedActionsFlyoutView(CachedPatientSelectedBubble.Patient, pageBase);
                        pageBase.SlideMenu.RightMenuBody = menuBody;
                        pageBase.SlideMenu.RightMenuContext = menuBody.BindingContext;
                        await Injection.Resolve<IViewManager>().SetSlideMenuState(SlideMenuState.Right);
                    }, allowReentrance: true);
                }
                pageBase.SetButtonTitle(true, patientSelectedBubble);
                return true;
            }

            pageBase.SetButtonTitle(false, null);
            pageBase.SlideMenu.RightMenuBody = null; //Do this to make sure you call the Generate MenuBody everytime the way the button is set.
            return false;
        }

        public async Task<byte[]> GetImageSourceForPatNum(long PatNum)
        {
            Tuple<byte[], string> imageInfo = null;
            // Patient pictures and documents share this long-keyed cache. Patient entries are
            // tagged "PatientImage", while document entries store a file path, so the tag check
            // keeps a document's bytes from being returned as a picture.
            byte[] memoryStream = Injection.ResolveCache<ImageCache<long, string>>().GetImageBytes(PatNum);
            string info = Injection.ResolveCache<ImageCache<long, string>>().GetInformation(PatNum);

            if (memoryStream != null && info == "PatientImage")
            {
                return memoryStream;
            }
            try
            {
                // Any exception gives null and nothing is cached, so the next call tries the
                // server again.
                await ConnectionManager.Inst.RunUntilCompletion(async () => { imageInfo = await Injection.Resolve<IPatientInfo>().GetPatientPicture(PatNum, ""); });
            }
            catch (Exception)
            {
                //Failed to grab patient image
                return null;
            }

            if (imageInfo == null || imageInfo.Item1 == null)
            {
                return null;
            }
            // Stored with the "PatientImage" tag so the check at the top of this method finds it
            // next time.
            Injection.ResolveCache<ImageCache<long, string>>().StoreImage(PatNum, imageInfo.Item1, "PatientImage");
            return imageInfo.Item1;
        }

        /// <summary>
        /// Downloads the document if needed, makes sure a local file exists, caches bytes with the
        /// file path, then opens the file viewer. Every early exit hides the loading page it showed
        /// and shows a toast.
        /// </summary>
        public async static Task GetSelectedDocument(DocumentX docX, ViewModelBase vm)
        {
            // The extension is lowercased and compared to the SupportedDocTypes descriptions,
            // which must include the leading dot to match because Path.GetExtension returns ".PDF"
            // for "a.PDF", lowercased to ".pdf".
            List<string> enums = Enum.GetValues(typeof(SupportedDocTypes)).Cast<SupportedDocTypes>().Select(x => x.GetDescription()).ToList();
            if (!enums.Contains(Path.GetExtension(docX.FileName).ToLower()))
            {
                Injection.Resolve<IToast>().ShowToastError(Path.GetExtension(docX.FileName) + " files are not currently supported.");
                return;
            }

            await vm.ShowLoadingPage("Getting document.");

            #region Caching
            MemoryStream imageCached = Injection.ResolveCache<ImageCache<long, string>>().GetImage(docX.DocNum);
            string imageFilePath = Injection.ResolveCache<ImageCache<long, string>>().GetInformation(docX.DocNum);
            // Downloads when nothing is cached, or when the cached information has no directory
            // part. For example, "PatientImage" gives an empty directory name, so a patient
            // picture cached under the same number is not mistaken for this document.
            if (imageCached == null || (imageCached != null && Path.GetDirectoryName(imageFilePath) == ""))
            {
                #region MIDC
                // A null result after a successful call is reported as an oversize file.
                MobileDataByteX dataBytes = new MobileDataByteX();
                string error = "";
                if (!await ConnectionManager.Inst.RunWebMethod(
                    async () => { dataBytes = await Injection.Resolve<ICheckinStart>().GetMobileDataByteDocument(docX.DocNum); },
                    async (WebException webEx) => { error = "A connection error occurred while retrieving the document. Make sure your device is connected to the Internet."; },
                    async (XamException xamEx) => { error = xamEx.Message; },
                    async (Exception ex) => { error = "An unknown error occurred while retrieving the document."; })
                )
                {
                    await vm.HideLoadingPage();
                    Injection.Resolve<IToast>().ShowToastError(error);
                    return;
                }

                if (dataBytes == null)
                {
                    await vm.HideLoadingPage();
                    Injection.Resolve<IToast>().ShowToastError("File size is too large to download.");
                    return;
                }

                byte[] bytes = Convert.FromBase64String(dataBytes.RawBase64Data);
                List<string> listVals = Encoding.UTF8.GetString(Convert.FromBase64String(dataBytes.RawBase64Tag))
                                                .Split(new string[] { "###" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                string fileName = "";
                string fileType = "";
                // Name and type come from the first tag field split at its last '.', and
                // docX.FileName is the fallback. For "scan.final.pdf", this gives the name
                // "scan.final" and the type "pdf".
                try
                {
                    // If the first field has no dot, such as "scan", Join takes zero elements and
                    // index 1 is out of range, so the catch uses docX.FileName. An empty field
                    // list also lands there.
                    string[] splitNames = listVals[0].Split('.');
                    fileName = string.Join(".", splitNames, 0, splitNames.Length - 1);
                    fileType = splitNames[Math.Max(1, splitNames.Length - 1)];
                }
                catch
                {
                    // If the fallback name has no dot, the whole name is used with an empty type.
                    string[] splitNames = docX.FileName.Split('.');
                    fileName = splitNames.Length > 1 ? string.Join(".", splitNames, 0, splitNames.Length - 1) : splitNames[0];
                    fileType = splitNames.Length > 1 ? splitNames[splitNames.Length - 1] : "";
                }

                // An empty path from storage ends the method with a toast, and nothing is cached.
                string path = await StorageManager.TrySaveFileAsync(fileName, fileType, bytes, DirectoryType.Documents);
                if (path.IsNullOrEmpty())
                {
                    await vm.HideLoadingPage();
                    Injection.Resolve<IToast>().ShowToastError("Document could not be found.", ToastLength.Long);
                    return;
                }
                Tuple<byte[], string> imageInfo = new Tuple<byte[], string>(bytes, path);
                // Caching the bytes with the saved path sends the next open to the else branch
                // below.
                Injection.ResolveCache<ImageCache<long, string>>().StoreImage(docX.DocNum, imageInfo.Item1, imageInfo.Item2);
                #endregion
            }
            else
            {
                // Cached bytes are reused. If the file has since left the disk, it is rewritten
                // from those bytes under the old name and extension, for example "xray" and "jpg"
                // from ".../xray.jpg", and the cache is updated with the new path.
                string filePath = Injection.ResolveCache<ImageCache<long, string>>().GetInformation(docX.DocNum);
                if (!File.Exists(filePath))
                {
                    string path = await StorageManager.TrySaveFileAsync(Path.GetFileNameWithoutExtension(filePath), Path.GetExtension(filePath).TrimStart('.'), imageCached.ToArray(), DirectoryType.Documents);
                    if (path.IsNullOrEmpty())
                    {
                        await vm.HideLoadingPage();
                        Injection.Resolve<IToast>().ShowToastError("Document could not be found.", ToastLength.Long);
                        return;
                    }
                    Injection.ResolveCache<ImageCache<long, string>>().StoreImage(docX.DocNum, imageCached.ToArray(), path);
                }
            }
            #endregion
            // The viewer opens only after the file exists locally, and the loading page is hidden
            // after it opens.
            await FileViewerVC.OpenSecondaryPage(docX, false);
            await vm.HideLoadingPage();
        }

        /// <summary>
        /// A sheet with a LocalPath opens directly. Otherwise its PDF is fetched as base64, errors
        /// are shown as alerts, and the file is saved under the sheet's Description in ExamSheets.
        /// The path is stored on the sheet so later selections skip the download; an empty save
        /// result leaves the next selection downloading again.
        /// </summary>
        public async static Task OnExamSheetSelected(SheetX sheet, ViewModelBase vm)
        {
            string rawBase64 = "";
            if (!sheet.LocalPath.IsNullOrEmpty())
            {
                await ExamSheetVC.OpenSecondaryPage(sheet, false);
                return;
            }
            if (!await ConnectionManager.Inst.RunWebMethod(
                                async () => { rawBase64 = await Injection.Resolve<ICheckinStart>().GetPdfForSheet(sheet.SheetNum); },
                                async (WebException webEx) => { await vm.DisplayAlert("Error", "A connection error occurred while getting the PDF for the patient's exam sheets. Make sure your device is connected to the Internet.", "OK"); },
                                async (XamException xamEx) => { await vm.DisplayAlert("Error", xamEx.Message, "OK"); },
                                async (Exception ex) => { await vm.DisplayAlert("Error", "An unknown error occurred while getting the PDF for the patient's exam sheets.", "OK"); })
                            )
            {
                return;
            }

            sheet.LocalPath = await StorageManager.TrySavePdfAsync(sheet.Description, Convert.FromBase64String(rawBase64), DirectoryType.ExamSheets);
            await ExamSheetVC.OpenSecondaryPage(sheet, false);
        }

        /// <summary>
        /// Works as a toggle. Requesting Closed, or a state whose flags are already set, closes
        /// every menu; for example, asking for Right while Right is open closes it. Otherwise the
        /// right and/or left menu is opened according to the flags. A top page that is not a
        /// PageBase gets no action and Closed back.
        /// </summary>
        public async Task<SlideMenuState> SetSlideMenuState(SlideMenuState slideMenuState)
        {
            Page page = NavigationManager.Inst.GetTopPage();
            if (page is PageBase)
            {
                PageBase pageBase = (PageBase)page;

                if (slideMenuState.HasFlag(SlideMenuState.Closed) || pageBase.SlideMenu.MenuState.HasFlag(slideMenuState))
                { 
                    await pageBase.SlideMenu.CloseMenus();
                    return pageBase.SlideMenu.MenuState;
                }

                if (slideMenuState.HasFlag(SlideMenuState.Right))
                {
                    await pageBase.SlideMenu.OpenRightMenu();
                }

                if (slideMenuState.HasFlag(SlideMenuState.Left))
                {
                    await pageBase.SlideMenu.OpenLeftMenu();
                }

                return pageBase.SlideMenu.MenuState;
            }
            return SlideMenuState.Closed;
        }

        #endregion Static Wrappers

        #region Patient Center Loading Logic (Non-Static Only)
        /// <summary>
        /// Refreshes the flyout menu items only when a master-detail page exists and its master's
        /// binding context is a MainMenuVM; in every other case nothing happens.
        /// </summary>
        public void RefreshMasterFlyout()
        {
            MasterDetailPage masterDetailPage = NavigationManager.Inst.GetMasterDetailPage();
            if (masterDetailPage == null)
            {
                return;
            }

            if (masterDetailPage.Master?.BindingContext is MainMenuVM)
            {
                var mainMenuVM = (MainMenuVM)(masterDetailPage.Master.BindingContext);
                mainMenuVM.RefreshMenuItems();
            }
        }

        #endregion Patient Center Loading Logic (Non-Static Only)
    }
}
