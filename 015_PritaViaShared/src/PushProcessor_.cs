/*
 * Routes incoming push notifications to whichever screen or view model they concern. OnInit
 * registers a handler with PushManager that moves each queued item onto the main thread and runs
 * ProcessPushNotification without awaiting it; OnEnd registers null in its place.
 * ProcessPushNotification deserializes the item's JSON into a PushNotificationAction and switches
 * on TypeOfPush to a handler, reporting any exception rather than letting it escape. The handlers
 * read positional values from ListTags and ListPrimaryKeys and check which page or view model is
 * open. They then forward the action, download a PDF and pass its local path along, add an action
 * item, log out, or show a toast.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.ViewManager;
using PritaVia.Shared.Pages.Common;
using RenneRen;
using WeldaNex.WebTypes;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using eClipboardTypes = PritaVia.Shared.eClipboard.Patient;

namespace PritaVia.Shared
{
	public partial class PushProcessor : ManagerAbs
	{
		/// <summary>
		/// Process-wide instance; ClearInstance swaps it for a new one, so callers should read Inst
		/// each time rather than caching it.
		/// </summary>
		public static PushProcessor Inst { get; private set; } = new PushProcessor();

		public override void ClearInstance() => Inst = new PushProcessor();

		protected override async Task OnInit()
		{
			// The handler touches pages and view models, so it is marshalled to the UI thread.
			// Inst is read when each push arrives, so pushes go to the current instance even after
			// ClearInstance.
			PushManager.RegisterHandlerAndHandleQueue((item) => ManagerFireAndForget(Device.InvokeOnMainThreadAsync(async () => await Inst.ProcessPushNotification(item)), true));
		}

		protected override async Task OnEnd()
		{
			PushManager.RegisterHandlerAndHandleQueue(null);
			// Awaits a completed task only so this async override contains an await.
			await Task.CompletedTask;
		}

		public async Task ProcessPushNotification(PushQueueItem push)
		{
			// A malformed payload, a JSON "null" that yields a null action, or any handler failure
			// such as a bad index or parse all end up in the catch below.
			try
			{
				var action = JsonConvert.DeserializeObject<PushNotificationAction>(push.NotificationJson);
				// Push types without a case are ignored silently.
				switch (action.TypeOfPush)
				{
					case PushType.CI_CheckinPatient:
						await HandleCheckinPatient(action, push);
						break;
					case PushType.CI_AddSheet:
					case PushType.CI_RemoveSheet:
						await HandleAddRemoveSheet(action, push);
						break;
					case PushType.CI_GoToCheckin:
						HandleGoToCheckin(action, push);
						break;
					case PushType.CI_IsAllowedChanged:
						await HandleIsAllowedChanged(action, push);
						break;
					case PushType.CI_NewEClipboardPrefs:
						HandleNewEClipboardPrefs(action, push);
						break;
					case PushType.CI_PaymentPlan:
						await HandlePaymentPlan(action, push);
						break;
					case PushType.CI_RemovePaymentPlan:
						await HandleRemovePaymentPlan(action, push);
						break;
					case PushType.ODM_NewTextMessage:
						await HandleNewTextMessage(action, push);
						break;
					case PushType.ODM_LogoutODUser:
						HandleODMobileLogout(action, push);
						break;
					case PushType.CI_TreatmentPlan:
						await HandleTreatmentPlan(action, push);
						break;
					case PushType.CI_RemoveTreatmentPlan:
						await HandleRemoveTreatPlan(action, push);
						break;
					case PushType.CI_RefreshPayment:
						await HandleRefreshPayments(action, push);
						break;
					case PushType.CI_SendPayment:
						HandleSendPayment(action, push);
						break;
				}
			}
			catch (Exception ex)
			{
				// Breaks into an attached debugger so the failure can be inspected before it is
				// reported.
				if (Debugger.IsAttached)
					Debugger.Break();
				ODException.SubmitUnhandledException(ex, false);
			}
		}

		#region Handle Pushes
		/// <summary>
		/// ListTags hold first name, last name and birthdate ticks. At least four tags are
		/// required, though only the first three are read here. The whole action is forwarded to
		/// CheckinVM.HandlePushNotification.
		/// </summary>
		async Task HandleCheckinPatient(PushNotificationAction action, PushQueueItem item)
		{
			if (action.ListTags == null || action.ListTags.Count < 4)
				return;
			eClipboardTypes.CheckinVM checkinVmCur = null;
			eClipboardTypes.CheckinPage checkinPageCur = NavigationManager.Inst.GetRootNavigationPage() as eClipboardTypes.CheckinPage;
			if (checkinPageCur != null)
			{
				checkinVmCur = checkinPageCur.GetViewModel<eClipboardTypes.CheckinVM>();
				// Names compare case-insensitively through ToLower. If the same patient is already
				// on the check-in page, the user is asked before progress is lost; declining stops
				// here, and accepting reuses the current view model. A different patient proceeds
				// with no prompt.
				if (checkinVmCur.FName?.ToLower() == action.ListTags[0].ToLower()
					&& checkinVmCur.LName?.ToLower() == action.ListTags[1].ToLower()
					&& checkinVmCur.Birthdate == new DateTime(long.Parse(action.ListTags[2]))
					&& !await checkinVmCur.DisplayYesNo("New Check-in Event", "Warning: A new check-in event has been sent to this device. Continuing will end the current session and result in lost progress. Do you want to allow?"))
					return;
			}
			else
			{
				// When the checklist page already shows this same patient, the push is dropped
				// without a prompt. In every other case a new check-in page replaces whatever is
				// shown.
				if (NavigationManager.Inst.GetRootNavigationPage() is eClipboardTypes.CheckinChecklistPage chkChkliPage
					&& chkChkliPage.BindingContext is eClipboardTypes.CheckinChecklistVM chkChkliVM
					&& chkChkliVM.Checkin.Patient.FName.ToLower() == action.ListTags[0].ToLower()
					&& chkChkliVM.Checkin.Patient.LName.ToLower() == action.ListTags[1].ToLower()
					&& chkChkliVM.Checkin.Patient.Birthdate == new DateTime(long.Parse(action.ListTags[2])))
					return;
			}
			// Only set when no check-in page was the root; an existing one is reused so the
			// current view handles the push.
			if(checkinVmCur == null)
			{ 
				checkinPageCur = new eClipboardTypes.CheckinPage();
				checkinVmCur = checkinPageCur.GetViewModel<eClipboardTypes.CheckinVM>();
				NavigationManager.Inst.SetDetailPage(checkinPageCur);
			}
			await checkinVmCur.HandlePushNotification(action, item);
		}

		async Task HandleAddRemoveSheet(PushNotificationAction action, PushQueueItem item)
		{
			// Add and remove sheet pushes are dropped unless the checklist page is the root.
			if (NavigationManager.Inst.GetRootNavigationPage() is eClipboardTypes.CheckinChecklistPage page)
				await (page.GetViewModel<eClipboardTypes.CheckinChecklistVM>()).HandlePushNotification(action, item);
		}

		void HandleGoToCheckin(PushNotificationAction action, PushQueueItem push)
		{
			// The payload is ignored; a new check-in page is always shown.
			NavigationManager.Inst.SetDetailPage(new eClipboardTypes.CheckinPage());
		}

		async Task HandleIsAllowedChanged(PushNotificationAction action, PushQueueItem push)
		{
			if (action.ListTags.IsNullOrEmpty())
				return;
			// A first tag of "1" or "true" updates the validation-failed page, but only if it is
			// the main page. Any other value logs the user out, with errors swallowed.
			if (ToBool(action.ListTags[0]))
			{
				if (NavigationManager.Inst.MainPage is eClipboardTypes.ValidationFailedPage page && page.BindingContext is eClipboardTypes.ValidationFailedVM vm)
					await vm.HandlePushNotification(action, push);
			}
			else
				ManagerFireAndForget(ODException.SwallowAnyException(async () => await LogoutEvents.Logout(NavigationManager.Inst.GetTopPage().BindingContext as ViewModelBase)));
		}

		Task HandleNewTextMessage(PushNotificationAction action, PushQueueItem push)
		{
			return eClipboard.Staff.SmsManager.Inst.HandlePushNotification(action, push);
		}

		void HandleODMobileLogout(PushNotificationAction action, PushQueueItem push)
		{
			// Logs out when no user key is given or the first key equals the current user number;
			// a push for another user is ignored.
			if (action.ListPrimaryKeys.IsNullOrEmpty() || action.ListPrimaryKeys[0] == PreferenceXamCache.Inst.CurUserNum)
				ManagerFireAndForget(ODException.SwallowAnyException(async () => await LogoutEvents.Logout(NavigationManager.Inst.GetTopPage().BindingContext as ViewModelBase)));
		}

		/// <summary>
		/// "1" gives true and "0" gives false. Otherwise bool.TryParse accepts "true" or "false" in
		/// any case; null or other text leaves val false.
		/// </summary>
		bool ToBool(string value)
		{
			if (value == "1")
				return true;
			else if (value == "0")
				return false;
			bool.TryParse(value, out bool val);
			return val;
		}

		public async Task HandleTreatmentPlan(PushNotificationAction action, PushQueueItem item)
		{
			// Keys are [0] mobile data bytes number, [1] patient number and [2] treatment plan
			// number. Tags are [0] heading, [1] practice-signature flag and [2] date ticks. Only
			// key count is checked; a short tag list throws into the catch above.
			if (action.ListPrimaryKeys.Count < 3)
				return;
			long patNum = action.ListPrimaryKeys[1];
			long treatPlanNum = action.ListPrimaryKeys[2];
			eClipboardTypes.TreatmentPlanListVM listTpVM = null;
			Page pageCur = null;
			// The treatment plan list takes precedence over the check-in checklist when both could
			// match.
			if (TreatmentPlanVC.IsOpen(ref pageCur, ref listTpVM))
			{
				if (listTpVM.PatNum != patNum)
				{
					// Rejects a plan for a different patient before anything is downloaded.
					Injection.Resolve<IToast>().ShowToastError("Only one patient can view Treatment Plans at a time.");
					return;
				}
				long mobileDataByteNum = action.ListPrimaryKeys[0];
				// This branch passes null where the checklist branch passes its view model.
				byte[] arrayBytes = await ConnectionManager.Inst.RunWebGetMobileDataBytes(null, action.ListPrimaryKeys[0]);
				string path = await StorageManager.GetPathForPdf(mobileDataByteNum, arrayBytes, DirectoryType.TreatmentPlan);
				// An empty path means no PDF was stored, so nothing is shown.
				if (path.IsNullOrEmpty())
					return;
				// bool.Parse is strict, unlike ToBool: "1" would throw here.
				await eClipboardTypes.TreatmentPlanListVM.PassTpToViewModel(patNum, action.ListTags[0], path, treatPlanNum, bool.Parse(action.ListTags[1]), new DateTime(long.Parse(action.ListTags[2])));
			}
			else if (NavigationManager.Inst.IsOpen<eClipboardTypes.CheckinChecklistVM>(out pageCur, out var vmCur))
			{
				long mobileDataByteNum = action.ListPrimaryKeys[0];
				byte[] arrayBytes = await ConnectionManager.Inst.RunWebGetMobileDataBytes(vmCur, action.ListPrimaryKeys[0]);
				string path = await StorageManager.GetPathForPdf(mobileDataByteNum, arrayBytes, DirectoryType.TreatmentPlan);
				if (path.IsNullOrEmpty())
					return;
				vmCur.PassTpToViewModel(new TreatmentPlanX()
				{
					Heading = action.ListTags[0],
					LocalPath = path,
					TreatPlanNum = treatPlanNum,
					HasPracticeSig = Boolean.Parse(action.ListTags[1]),
					TreatPlanDate = new DateTime(Int64.Parse(action.ListTags[2]))
				});
			}
			else
				Injection.Resolve<IToast>().ShowToastError("Open the Treatment Plan page and resend to view Treament Plan.");
		}

		async Task HandleRemoveTreatPlan(PushNotificationAction action, PushQueueItem push)
		{
			// Keys are [0] patient number and [1] treatment plan number.
			if (action.ListPrimaryKeys.Count < 2)
				return;
			long patNum = action.ListPrimaryKeys[0];
			Page pageCur = null;
			eClipboardTypes.TreatmentPlanListVM vm = null;
			// Both checks run independently, so the plan can be removed from the list view and the
			// checklist in one push. Only the list view compares the patient number.
			if (TreatmentPlanVC.IsOpen(ref pageCur, ref vm) && vm?.PatNum == patNum)
				await vm.TryRemoveTreatmentPlan(action.ListPrimaryKeys[1]);
			if (NavigationManager.Inst.IsOpen<eClipboardTypes.CheckinChecklistVM>(out pageCur, out var vmCur))
				await vmCur.TryRemoveTreatmentPlan(action.ListPrimaryKeys[1]);
		}

		void HandleSendPayment(PushNotificationAction action, PushQueueItem push)
		{
			// Adds the payment item only for the checklist's own patient, and only when no payment
			// item exists yet, so repeated pushes never duplicate it.
			if (action.ListPrimaryKeys.Count < 1)
				return;
			long patNum = action.ListPrimaryKeys[0];
			if (NavigationManager.Inst.IsOpen<eClipboardTypes.CheckinChecklistVM>(out Page pageCur, out var vmCur))
			{
				if (vmCur.Checkin.Patient.PatNum != patNum)
					return;
				foreach (var item in vmCur.ListActionItems)
				{
					if (item.ActionType == eClipboardTypes.CheckinActionType.Payment)
						return;
				}
				vmCur.ListActionItems.Add(item: new eClipboardTypes.ActionItem()
				{
					Title = "Make Payment and View Statements",
					Description = "Make payments and view past statements",
					ActionType = eClipboardTypes.CheckinActionType.Payment,
					IsPatientPhoto = false,
					Tag = vmCur.Checkin.Patient
				});
			}
		}

		async Task HandleRefreshPayments(PushNotificationAction action, PushQueueItem push)
		{
			if (action.ListPrimaryKeys.Count < 1)
				return;
			long patNum = action.ListPrimaryKeys[0];
			// Refreshes only when the top view model is the payment screen for this patient.
			if (NavigationManager.Inst.GetTopViewModel() is PatientPaymentVM paymentVMCur)
			{
				if (paymentVMCur.PatNum != patNum)
					return;
				await paymentVMCur.TryRefresh();
			}
		}

		public async Task HandlePaymentPlan(PushNotificationAction action, PushQueueItem push)
		{
			// Same key layout as treatment plans. Tags [1] and [2] give date ticks and the text
			// used after "Payment plan for"; tag [0] is unused.
			if (action.ListPrimaryKeys.Count < 3)
				return;
			long patNum = action.ListPrimaryKeys[1];
			long payPlanNum = action.ListPrimaryKeys[2];
			Page pageCur = null;
			eClipboardTypes.PaymentPlanListVM vmCur = null;
			if (PaymentPlanVC.IsOpen(ref pageCur, ref vmCur))
			{
				if (vmCur.PatNum != patNum)
				{
					Injection.Resolve<IToast>().ShowToastError("Only one patient can view Payment Plans at a time.");
					return;
				}
				long mobileDataByteNum = action.ListPrimaryKeys[0];
				byte[] arrayBytes = await ConnectionManager.Inst.RunWebGetMobileDataBytes(null, action.ListPrimaryKeys[0]);
				string path = await StorageManager.GetPathForPdf(mobileDataByteNum, arrayBytes, DirectoryType.PaymentPlan);
				if (path.IsNullOrEmpty())
					return;
				await eClipboardTypes.PaymentPlanListVM.PassPayPlanToViewModel(patNum, path, payPlanNum, new DateTime(long.Parse(action.ListTags[1])), action.ListTags[2]);
			}
			else if (NavigationManager.Inst.IsOpen<eClipboardTypes.CheckinChecklistVM>(out pageCur, out var vmPPCur))
			{
				long mobileDataByteNum = action.ListPrimaryKeys[0];
				byte[] arrayBytes = await ConnectionManager.Inst.RunWebGetMobileDataBytes(vmPPCur, action.ListPrimaryKeys[0]);
				string path = await StorageManager.GetPathForPdf(mobileDataByteNum, arrayBytes, DirectoryType.PaymentPlan);
				if (path.IsNullOrEmpty())
					return;
				// The heading combines the short date string, " - Payment plan for ", and tag [2].
				DateTime payPlanDate = new DateTime(long.Parse(action.ListTags[1]));
				vmPPCur.PassPayPlanToViewModel(new PaymentPlanX()
				{
					LocalPath = path,
					PayPlanNum = payPlanNum,
					PlanDate = payPlanDate,
					Heading = payPlanDate.ToShortDateString() + " - Payment plan for " + action.ListTags[2],
				});
			}
			else
				Injection.Resolve<IToast>().ShowToastError("Open the Payment Plan page and resend to view Payment Plan.");
		}

		public async Task HandleRemovePaymentPlan(PushNotificationAction action, PushQueueItem push)
		{
			// Keys are [0] patient number and [1] payment plan number. As with treatment plans,
			// both views are checked and only the list view compares the patient.
			if (action.ListPrimaryKeys.Count < 2)
				return;
			long patNum = action.ListPrimaryKeys[0];
			Page pageCur = null;
			eClipboardTypes.PaymentPlanListVM vmCur = null;
			if (PaymentPlanVC.IsOpen(ref pageCur, ref vmCur) && vmCur?.PatNum == patNum)
				await vmCur.TryRemovePaymentPlan(action.ListPrimaryKeys[1]);
			if (NavigationManager.Inst.IsOpen<eClipboardTypes.CheckinChecklistVM>(out pageCur, out var vmCCL))
				await vmCCL.TryRemovePaymentPlan(action.ListPrimaryKeys[1]);
		}
		#endregion Handle Pushes
	}
}
