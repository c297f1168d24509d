/*
 * Routes push notifications from the server to whatever page or view model is showing on the
 * device. OnInit registers a handler with PushManager that runs each queued item on the UI thread
 * through the current singleton, and OnEnd registers null in its place. ProcessPushNotification
 * deserializes the JSON payload into a PushNotificationAction and switches on its type to a
 * private handler. Each handler reads positional values from ListPrimaryKeys and ListTags, looks
 * up the open page or view model through NavigationManager or a ViewManager controller, and acts
 * only when the matching screen is open. Otherwise it drops the push or shows a toast. Any
 * exception from parsing or handling is caught and reported in ProcessPushNotification.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Pages.Common;
using RenneRen;
using WeldaNex.WebTypes;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared
{
    /// <summary>
    /// Class for handling push notifications from the server.
    /// </summary>
    public partial class PushProcessor : ManagerAbs
    {
        /// <summary>
        /// Shared singleton. The handler registered in OnInit reads Inst each time a push arrives,
        /// so after ClearInstance pushes go to the replacement object.
        /// </summary>
        public static PushProcessor Inst
        {
            get;
            private set;
        } = new PushProcessor();

        public override void ClearInstance()
        {
            // Replaces the singleton with a fresh object. The handler already registered with
            // PushManager keeps working because it looks up Inst at call time.
            Inst = new PushProcessor();
        }

        protected override async Task OnInit()
        {
            // The work is marshalled onto the main thread because every handler reads or changes
            // pages and view models. It is handed to ManagerFireAndForget, so the push queue does
            // not wait for a handler to finish.
            PushManager.RegisterHandlerAndHandleQueue(o => ManagerFireAndForget(Device.InvokeOnMainThreadAsync(async () =>
            {
                await Inst.ProcessPushNotification(o); }), true));
        }

        protected override async Task OnEnd()
        {
            // Registers null as the handler, undoing the registration made in OnInit.
            PushManager.RegisterHandlerAndHandleQueue(null);
        }

        /// <summary>
        /// Process push notifications in the attempt of calling UI handling from the applicaiton.
        /// Will be called as a by-product of register handler, also can be called on its own.
        /// </summary>
        public async Task ProcessPushNotification(PushQueueItem push)
        {
            try
            {
                // A malformed or missing payload throws here and is handled by the catch below.
                // Nothing is dispatched in that case.
                PushNotificationAction action = Newtonsoft.Json.JsonConvert.DeserializeObject<PushNotificationAction>(push.NotificationJson);
                switch (action.TypeOfPush)
                {
                    case WeldaNex.WebTypes.PushType.CI_CheckinPatient:
                        await HandleCheckinPatient(action, push);
                        break;
                    case WeldaNex.WebTypes.PushType.CI_AddSheet:
                    case WeldaNex.WebTypes.PushType.CI_RemoveSheet:
                        await HandleAddRemoveSheet(action, push);
                        break;
                    case WeldaNex.WebTypes.PushType.CI_GoToCheckin:
                        HandleGoToCheckin(action, push);
                        break;
                    case WeldaNex.WebTypes.PushType.CI_IsAllowedChanged:
                        await HandleIsAllowedChanged(action, push);
                        break;
                    case WeldaNex.WebTypes.PushType.CI_NewEClipboardPrefs:
                        HandleNewEClipboardPrefs(action, push);
                        break;
                    case WeldaNex.WebTypes.PushType.CI_PaymentPlan:
                        await HandlePaymentPlan(action, push);
                        break;
                    case WeldaNex.WebTypes.PushType.CI_RemovePaymentPlan:
                        await HandleRemovePaymentPlan(action, push);
                        break;
                    case WeldaNex.WebTypes.PushType.ODM_NewTextMessage:
                        await HandleNewTextMessage(action, push);
                        break;
                    case WeldaNex.WebTypes.PushType.ODM_LogoutODUser:
                        HandleODMobileLogout(action, push);
                        break;
                    case WeldaNex.WebTypes.PushType.CI_TreatmentPlan:
                        await HandleTreatmentPlan(action, push);
                        break;
                    case WeldaNex.WebTypes.PushType.CI_RemoveTreatmentPlan:
                        await HandleRemoveTreatPlan(action, push);
                        break;
                    case WeldaNex.WebTypes.PushType.CI_RefreshPayment:
                        await HandleRefreshPayments(action, push);
                        break;
                    case WeldaNex.WebTypes.PushType.CI_SendPayment:
                        HandleSendPayment(action, push);
                        break;
                    case WeldaNex.WebTypes.PushType.ODM_Erx:
                        await HandleErxGeneric();
                        break;
                    case WeldaNex.WebTypes.PushType.ODM_ErxPatient:
                        await HandleErxPatient();
                        break;
                    case WeldaNex.WebTypes.PushType.CL_ExamSheet:
                        await HandleExamSheet(action, push);
                        break;
                    // Unknown push types and None fall through to the same break, so they are
                    // ignored without error.
                    default:
                    case WeldaNex.WebTypes.PushType.None:
                        break;
                }
            }
            catch (Exception e)
            {
                // When a debugger is attached, execution stops here so the failing push can be
                // inspected before the exception is reported.
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }

                ODException.SubmitUnhandledException(e, false);
            }
        }

        /// <summary>
        /// Updates CheckinChecklistVM with new patient selected from workstation.
        /// If current user has unsaved from previous patient notifies user about change.
        /// </summary>
        private async Task HandleCheckinPatient(PushNotificationAction action, PushQueueItem item)
        {
            // Expects tags in the order first name, last name, birthdate as DateTime ticks, plus a
            // fourth value. At least four are required even though only three are read here,
            // because the whole action is handed on to CheckinVM.
            if (action.ListTags == null || action.ListTags.Count < 4)
            {
                return;
            }

            CheckinVM checkinVmCur = null;
            Page currentPage = NavigationManager.Inst.GetRootNavigationPage();
            if (currentPage is CheckinPage)
            {
                checkinVmCur = ((CheckinPage)currentPage).GetViewModel<CheckinVM>();
                // The prompt is shown only when the incoming patient matches the one on the page,
                // case-insensitively, by name and birth ticks. The && short-circuits, so a
                // different patient skips the dialog and reuses this view model. A null FName
                // compares unequal and also skips it. A non-numeric birthdate tag throws
                // FormatException, which is reported by ProcessPushNotification.
                if (checkinVmCur.FName?.ToLower() == action.ListTags[0].ToLower() &&
                    checkinVmCur.LName?.ToLower() == action.ListTags[1].ToLower() &&
                    checkinVmCur.Birthdate == new DateTime(long.Parse(action.ListTags[2])) &&
                    !await checkinVmCur.DisplayYesNo("New Check-in Event", "Warning: A new check-in event has been sent to this device. Continuing will end the current session and result in lost progress. Do you want to allow?"))
                {
                    // The user declined, so the in-progress session is kept and the push is
                    // discarded.
                    return;
                }
            }
            else
            {
                currentPage = NavigationManager.Inst.GetRootNavigationPage();
                if (currentPage is CheckinChecklistPage checkinChecklist &&
                    checkinChecklist.BindingContext is CheckinChecklistVM viewModel)
                {
                    // The checklist already belongs to this patient, so the check-in is not
                    // restarted and the push is dropped entirely.
                    if (viewModel.Checkin.Patient.FName.ToLower() == action.ListTags[0].ToLower() &&
                        viewModel.Checkin.Patient.LName.ToLower() == action.ListTags[1].ToLower() &&
                        viewModel.Checkin.Patient.Birthdate == new DateTime(long.Parse(action.ListTags[2])))
                    {
                        return;
                    }
                }

            }
            // The view model is still null when no CheckinPage was showing. A new page is built
            // and made the detail page before the push is forwarded, so both paths end with a
            // CheckinVM that receives it.
            if (checkinVmCur == null)
            {
                CheckinPage checkinPage = new CheckinPage();
                checkinVmCur = checkinPage.GetViewModel<CheckinVM>();
                NavigationManager.Inst.SetDetailPage(checkinPage);
            }

            await checkinVmCur.HandlePushNotification(action, item);
        }

        /// <summary>
        /// Handles adding and removing document items from checkin checklist.
        /// </summary>
        private async Task HandleAddRemoveSheet(PushNotificationAction action, PushQueueItem item)
        {
            // Add and remove requests only reach an open checklist. On any other page they are
            // discarded.
            Page currentPage = NavigationManager.Inst.GetRootNavigationPage();
            if (currentPage is CheckinChecklistPage checklist)
            {
                CheckinChecklistVM viewmodel = checklist.GetViewModel<CheckinChecklistVM>();
                await viewmodel.HandlePushNotification(action, item);
            }
        }

        /// <summary>
        /// Called by the workstation after a preset amount of time is exceeded and the patient has still not done anything
        /// with the check in process.
        /// Resets the UI to prepare for another patient to check in.
        /// </summary>
        private void HandleGoToCheckin(PushNotificationAction action, PushQueueItem push)
        {
            // Replaces whatever detail page is shown with a fresh CheckinPage, discarding any
            // unsaved entry.
            NavigationManager.Inst.SetDetailPage(new CheckinPage());
        }

        /// <summary>
        /// Takes the eClipboard preferences that the workstation changed. Tags in order: self check-in, completion message, patient
        /// picture, get forms on check-in; fewer than four change nothing. A check-in page that no patient has started (no name entered)
        /// is shown again with them.
        /// </summary>
        private void HandleNewEClipboardPrefs(PushNotificationAction action, PushQueueItem push)
        {
            if (action.ListTags == null || action.ListTags.Count < 4)
            {
                return;
            }
            // These preferences live on shared state in MasterVM, so they affect every later
            // check-in and not only the page shown now. ToBool accepts "1", "0", "true" or
            // "false".
            MasterVM.ValidationResult.AllowSelfCheckin = ToBool(action.ListTags[0]);
            MasterVM.ValidationResult.MessageComplete = action.ListTags[1];
            MasterVM.ValidationResult.AllowPatientPicture = ToBool(action.ListTags[2]);
            MasterVM.ValidationResult.DoGetFormsOnCheckin = ToBool(action.ListTags[3]);
            // The page is rebuilt only when both name fields are empty. Otherwise a patient
            // already typing would lose their input.
            if (NavigationManager.Inst.GetRootNavigationPage() is CheckinPage ciPage && ciPage.BindingContext is CheckinVM ciVM
                && string.IsNullOrEmpty(ciVM.FName) && string.IsNullOrEmpty(ciVM.LName))
            {
                NavigationManager.Inst.SetDetailPage(new CheckinPage());
            }
        }

        /// <summary>
        /// The office's eRx changed: an open eRx page loads its DoseSpot page again.
        /// </summary>
        private async Task HandleErxGeneric()
        {
            // Checks the top view model rather than the root page, so an eRx page pushed over
            // other pages is still found.
            if (NavigationManager.Inst.GetTopViewModel() is ErxViewVM erxVM)
            {
                await erxVM.OnPagePushed();
            }
        }

        /// <summary>
        /// A patient's eRx changed: the patient of an open eRx page gets the changes from DoseSpot.
        /// </summary>
        private async Task HandleErxPatient()
        {
            if (NavigationManager.Inst.GetTopViewModel() is ErxViewVM erxVM && erxVM.Patient != null)
            {
                // Skips the sync when the eRx page has no patient, because PatNum is needed to
                // address DoseSpot.
                await Injection.Resolve<IPatientInfo>().SyncChangesFromDoseSpot(erxVM.Patient.PatNum);
            }
        }

        /// <summary>
        /// Update the PathVM with the current IsAllowed setting from the workstation
        /// </summary>
        private async Task HandleIsAllowedChanged(PushNotificationAction action, PushQueueItem push)
        {
            // The first tag carries the new allowed flag. A null or empty list changes nothing.
            if (action.ListTags.IsNullOrEmpty())
            {
                return;
            }
            // Anything ToBool does not recognise as true counts as false. For example, a tag of
            // "yes" logs the user out.
            if (ToBool(action.ListTags[0]))
            {
                //if set to true, check to see if validation failed page is open
                if (NavigationManager.Inst.MainPage is ValidationFailedPage validationPage
                    && validationPage.BindingContext is ValidationFailedVM vm)
                {
                    await vm.HandlePushNotification(action, push);
                }
            }
            else
            {
                //if set to false, logout user.
                ManagerFireAndForget(ODException.SwallowAnyException(async () =>
                    await LogoutEvents.Logout(NavigationManager.Inst.GetTopPage().BindingContext as ViewModelBase, false)));
            }

        }

        private async Task HandleNewTextMessage(PushNotificationAction action, PushQueueItem push)
        {
            // Text-message pushes are handled entirely by SmsManager.
            await SmsManager.Inst.HandlePushNotification(action, push);
        }

        /// <summary>
        /// If the logged in user has been changed by the workstation, an appropriate log out needs to be issued.
        /// </summary>
        private void HandleODMobileLogout(PushNotificationAction action, PushQueueItem a)
        {
            // Logs out when no user key is sent or when the first key equals the current user
            // number. Pushes aimed at another user are ignored.
            if (action.ListPrimaryKeys.IsNullOrEmpty() || action.ListPrimaryKeys[0] == PreferenceXamCache.Inst.CurUserNum)
            {
                ManagerFireAndForget(ODException.SwallowAnyException(async () =>
                    await LogoutEvents.Logout(NavigationManager.Inst.GetTopPage().BindingContext as ViewModelBase, false)));
            }

        }

        /// <summary>
        /// Parses "1" and "0" first, then falls back to bool.TryParse, which is case-insensitive.
        /// "TRUE" gives true, while "2", "" or null leave the out value at its default of false.
        /// </summary>
        private bool ToBool(string value)
        {
            if (value == "1")
            {
                return true;
            }
            if (value == "0")
            {
                return false;
            }
            bool.TryParse(value, out bool result);
            return result;
        }

        public async Task HandleTreatmentPlan(PushNotificationAction action, PushQueueItem item)
        {
            // Key layout: [0] the PDF document number, [1] patNum, [2] treatPlanNum. Tags: [0]
            // heading, [1] practice-signature flag, [2] plan date as ticks.
            if (action.ListPrimaryKeys.Count < 3)
            {
                return;
            }
            long patNum = action.ListPrimaryKeys[1];
            long treatPlanNum = action.ListPrimaryKeys[2];
            // There are two destinations in priority order: an open treatment plan list, then an
            // open check-in checklist. If neither is open, a toast asks the user to open the page
            // and resend.
            if (eClipboard.ViewManager.TreatmentPlanVC.IsOpen(out _, out TreatmentPlanListVM treatPlanVm))
            {
                // When the view model is null, the ?. yields null, which never equals patNum, so
                // this also takes the toast path.
                if (treatPlanVm?.PatNum != patNum)
                {
                    Injection.Resolve<IToast>().ShowToastError("Only one patient can view Treatment Plans at a time.", ToastLength.Short);
                    return;
                }
                //get mobile data
                byte[] bytes = await ConnectionManager.Inst.RunWebGetMobileDataBytes(null, action.ListPrimaryKeys[0]);
                string filePath = await StorageManager.GetPathForPdf(action.ListPrimaryKeys[0],
                    bytes, DirectoryType.Treatment_Plan);
                bytes = null;
                //dont set if file path comes back empty
                string localPath = filePath;
                filePath = null;
                // An empty path means nothing usable was saved, so no plan is passed on.
                if (!localPath.IsNullOrEmpty())
                {
                    // Uses bool.Parse, not ToBool, so only "true" or "false" in any case is
                    // accepted. A tag of "1" throws FormatException and ends up in the catch of
                    // ProcessPushNotification.
                    await TreatmentPlanListVM.PassTpToViewModel(treatPlanVm.PatNum, action.ListTags[0], localPath, treatPlanNum, bool.Parse(action.ListTags[1]), new DateTime(long.Parse(action.ListTags[2])));
                }
            }
            else if (NavigationManager.Inst.IsOpen<CheckinChecklistVM>(out _, out CheckinChecklistVM checkVm))
            {
                long primkeyDocnum = action.ListPrimaryKeys[0];
                byte[] bytes = await ConnectionManager.Inst.RunWebGetMobileDataBytes(checkVm, action.ListPrimaryKeys[0]);
                string localPath = await StorageManager.GetPathForPdf(primkeyDocnum, bytes, DirectoryType.Treatment_Plan);
                bytes = null;
                // Builds the same plan data as the list branch, but as a TreatmentPlanX handed
                // directly to the checklist view model.
                if (!localPath.IsNullOrEmpty())
                    checkVm.PassTpToViewModel(new TreatmentPlanX
                    {
                        Heading = action.ListTags[0],
                        LocalPath = localPath,
                        TreatPlanNum = treatPlanNum,
                        HasPracticeSig = bool.Parse(action.ListTags[1]),
                        TreatPlanDate = new DateTime(long.Parse(action.ListTags[2])),
                    });
            }
            else
            {
                Injection.Resolve<IToast>().ShowToastError("Open the Treatment Plan page and resend to view Treament Plan.", ToastLength.Short);
            }
        }

        private async Task HandleRemoveTreatPlan(PushNotificationAction action, PushQueueItem push)
        {
            // Key layout here differs from HandleTreatmentPlan: [0] patNum and [1] treatPlanNum.
            if (action.ListPrimaryKeys.Count < 2)
            {
                return;
            }

            long patNum = action.ListPrimaryKeys[0];
            // Removes from the list only when it belongs to the same patient.
            if (eClipboard.ViewManager.TreatmentPlanVC.IsOpen(out _, out TreatmentPlanListVM viewmodel) &&
                viewmodel?.PatNum == patNum)
            {
                await viewmodel.TryRemoveTreatmentPlan(action.ListPrimaryKeys[1]);
            }

            // Checked independently of the list, so one push can remove the plan from both
            // screens. The checklist's patient is not compared here.
            if (NavigationManager.Inst.IsOpen<CheckinChecklistVM>(out _, out CheckinChecklistVM viewModel))
            {
                await viewModel.TryRemoveTreatmentPlan(action.ListPrimaryKeys[1]);
            }
        }

        private void HandleSendPayment(PushNotificationAction action, PushQueueItem push)
        {
            // Needs only the patient number in key [0].
            if (action.ListPrimaryKeys.Count < 1)
            {
                return;
            }

            long patNum = action.ListPrimaryKeys[0];
            if (NavigationManager.Inst.IsOpen<CheckinChecklistVM>(out _, out CheckinChecklistVM checkinVm))
            {
                // Only a checklist for the same patient gets the action.
                if (checkinVm.Checkin.Patient.PatNum != patNum)
                {
                    return;
                }

                // At most one payment item is allowed. If one already exists, the push is a no-op,
                // so repeated pushes do not add duplicates.
                foreach (ActionItem actionItem in checkinVm.ListActionItems)
                {
                    if (actionItem.ActionType == CheckinActionType.Payment)
                    {
                        return;
                    }
                }

                // The patient is stored in Tag, so the payment action knows whose account to open.
                checkinVm.ListActionItems.Add(new ActionItem
                {
                    Title = "Make Payment and View Statements",
                    Description = "Make payments and view past statements",
                    ActionType = CheckinActionType.Payment,
                    IsPatientPhoto = false,
                    Tag = checkinVm.Checkin.Patient,
                });
            }
        }

        /// <summary>
        /// Called when a payment has been made public and resends payment to display.
        /// </summary>
        private async Task HandleRefreshPayments(PushNotificationAction action, PushQueueItem push)
        {
            if (action.ListPrimaryKeys.Count < 1)
            {
                return;
            }

            long patNum = action.ListPrimaryKeys[0];
            // Refreshes only when the topmost view model is a payment page for the same patient.
            // All other pushes are dropped.
            if (NavigationManager.Inst.GetTopViewModel() is PatientPaymentVM vm)
            {
                if (vm.PatNum != patNum)
                {
                    return;
                }
                await vm.TryRefresh();
            }
        }

        public async Task HandlePaymentPlan(PushNotificationAction action, PushQueueItem push)
        {
            // Key layout: [0] PDF document number, [1] patNum, [2] payPlanNum. Tags: [1] plan date
            // as ticks, [2] text appended to the heading. Tag [0] is not read.
            if (action.ListPrimaryKeys.Count < 3)
            {
                return;
            }

            long patNum = action.ListPrimaryKeys[1];
            long payPlanNum = action.ListPrimaryKeys[2];
            if (eClipboard.ViewManager.PaymentPlanVC.IsOpen(out _, out PaymentPlanListVM planVm))
            {
                // Unlike the treatment plan branch, there is no null check here. IsOpen returning
                // true is relied on to supply a view model.
                if (planVm.PatNum != patNum)
                {
                    Injection.Resolve<IToast>().ShowToastError("Only one patient can view Payment Plans at a time.", ToastLength.Short);
                    return;
                }

                //get mobile data
                planVm = null;
                // planVm was set to null just above, so the download receives null, as in the
                // treatment plan list branch.
                byte[] bytes = await ConnectionManager.Inst.RunWebGetMobileDataBytes(planVm, action.ListPrimaryKeys[0]);
                string filePath = await StorageManager.GetPathForPdf(action.ListPrimaryKeys[0], bytes, DirectoryType.Payment_Plan);
                bytes = null;
                if (!filePath.IsNullOrEmpty())
                {
                    // patNum is passed, which equals planVm.PatNum by the check above, to the
                    // static PassPayPlanToViewModel.
                    await PaymentPlanListVM.PassPayPlanToViewModel(patNum, filePath, payPlanNum, new DateTime(long.Parse(action.ListTags[1])), action.ListTags[2]);
                }
            }
            else if (NavigationManager.Inst.IsOpen<CheckinChecklistVM>(out _, out CheckinChecklistVM checkVm))
            {
                long primkeyDocnum = action.ListPrimaryKeys[0]; //the pdf docnum
                byte[] bytes = await ConnectionManager.Inst.RunWebGetMobileDataBytes(checkVm, action.ListPrimaryKeys[0]);
                string localPath = await StorageManager.GetPathForPdf(primkeyDocnum, bytes, DirectoryType.Payment_Plan);
                bytes = null;
                if (!localPath.IsNullOrEmpty())
                {
                    // The heading becomes the short date in the device culture, then " - Payment
                    // plan for ", then tag [2].
                    DateTime payPlanDate = new DateTime(long.Parse(action.ListTags[1]));
                    checkVm.PassPayPlanToViewModel(new PaymentPlanX
                    {
                        LocalPath = localPath,
                        PayPlanNum = payPlanNum,
                        PlanDate = payPlanDate,
                        Heading = payPlanDate.ToShortDateString() + " - Payment plan for " + action.ListTags[2],
                    });
                }
            }
            else
            {
                Injection.Resolve<IToast>().ShowToastError("Open the Payment Plan page and resend to view Payment Plan.", ToastLength.Short);
            }
        }

        public async Task HandleRemovePaymentPlan(PushNotificationAction action, PushQueueItem push)
        {
            // Key layout: [0] patNum, [1] payPlanNum.
            if (action.ListPrimaryKeys.Count < 2)
            {
                return;
            }

            long patNum = action.ListPrimaryKeys[0];
            if (eClipboard.ViewManager.PaymentPlanVC.IsOpen(out _, out PaymentPlanListVM viewModel)
                && viewModel?.PatNum == patNum)
            {
                // Only a payment plan list showing the same patient removes the plan.
                await viewModel.TryRemovePaymentPlan(action.ListPrimaryKeys[1]);
            }

            //continue if user already closed payment plan vm
            if (NavigationManager.Inst.IsOpen<CheckinChecklistVM>(out _, out CheckinChecklistVM checkinVM))
            {
                // Tried whether or not the list handled it, so a checklist still open underneath
                // is updated too.
                await checkinVM.TryRemovePaymentPlan(action.ListPrimaryKeys[1]);
            }
        }

        private async Task HandleExamSheet(PushNotificationAction action, PushQueueItem push)
        {
            // Key layout: [0] patNum, [1] sheetNum.
            if (action.ListPrimaryKeys.Count < 2)
            {
                return;
            }

            long patNum = action.ListPrimaryKeys[0];
            long sheetNum = action.ListPrimaryKeys[1];
            // A sheetNum of 0 is ignored, and only the exam sheet list of the same patient reacts.
            if (eClipboard.ViewManager.ExamSheetVC.IsOpen(out _, out ExamSheetListVM viewModel) &&
                sheetNum != 0 &&
                patNum == viewModel.PatNum)
            {
                // Selects the sheet if the list already holds it. Only when that reports failure
                // is the sheet fetched from the server.
                bool success = await viewModel.SetSelectedItem(sheetNum);
                if (!success)
                {
                    // Gets the sheet's details and its PDF as a base64 string, then saves the
                    // decoded bytes under ExamSheets, named by the description.
                    SheetX newSheet = await Injection.Resolve<ICheckinStart>().GetSingleSheet(patNum, sheetNum);
                    string data = await Injection.Resolve<ICheckinStart>().GetPdfForSheet(sheetNum);
                    // Invalid base64 makes Convert.FromBase64String throw FormatException, which
                    // is reported by ProcessPushNotification. In that case nothing is added.
                    string localPath = await StorageManager.TrySavePdfAsync(newSheet.Description, Convert.FromBase64String(data), DirectoryType.ExamSheets);
                    newSheet.LocalPath = localPath;
                    // The saved path is set on the sheet before it is passed, so the view model
                    // can open the local file.
                    await viewModel.PassExamSheetToVM(newSheet, true);

                }
            }
        }
    }
}
