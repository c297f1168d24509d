/*
 * Takes queued push notifications, decodes each one's JSON payload and sends it by push type to a
 * handler that updates check-in pages, eClipboard preferences, text messages, logout or treatment
 * plans. OnInit registers a callback with PushManager, and that callback schedules each item on
 * the main thread through the base manager's tracked fire-and-forget, so End waits for handlers
 * still running. OnEnd unregisters by passing null. Most handlers look at the current root or top
 * page and act only when the expected page and view model are showing.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using CodeBase;
using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Base.Checkin;
using PritaVia.Shared;
using PritaVia.Shared.Checkin;
using PritaVia.Shared.MobileWeb;
using WeldaNex.WebTypes;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PritaVia.Shared {
	public class PushProcessor : ManagerAbs {

		public static PushProcessor Inst { get; private set; } = new PushProcessor();

		/// <summary>
		/// The base End calls this last, putting a new, unstarted instance in Inst so a later Init
		/// begins with clean state.
		/// </summary>
		public override void ClearInstance() {
			Inst=new PushProcessor();
		}

		protected override async Task OnInit(){
			//The lamba here can invoke a lambda that will go asynchronous which will push the execution onto the forms thread.
			PushManager.RegisterHandlerAndHandleQueue((item) => {
				// Handlers navigate and touch view models, so they run on the main thread. The
				// default blocking flag makes End wait for each one.
				ManagerFireAndForget(Device.InvokeOnMainThreadAsync(async () => {
					await Inst.ProcessPushNotification(item);
				}));
			});
		}

		protected override async Task OnEnd() {
			// With the handler detached, no new pushes are dispatched while End waits on the tasks
			// already tracked.
			PushManager.RegisterHandlerAndHandleQueue(null);
		}

		public async Task ProcessPushNotification(PushQueueItem push) {
			try{
				// Bad JSON, or bad tags in any handler, ends up in the catch below. A type with no
				// case is ignored.
				PushNotificationAction action=JsonConvert.DeserializeObject<PushNotificationAction>(push.NotificationJson);
				switch(action.TypeOfPush){
					case PushType.CI_CheckinPatient:
						await HandleCheckinPatient(action,push);
						break;
					case PushType.CI_AddSheet:
					case PushType.CI_RemoveSheet:
						await HandleAddRemoveSheet(action,push);
						break;
					case PushType.CI_GoToCheckin:
						HandleGoToCheckin(action,push);
						break;
					case PushType.CI_IsAllowedChanged:
						await HandleIsAllowedChanged(action,push);
						break;
					case PushType.CI_NewEClipboardPrefs:
						HandleNewEClipboardPrefs(action, push);
						break;
					case PushType.ODM_NewTextMessage:
						await HandleNewTextMessage(action, push);
						break;
					case PushType.ODM_LogoutODUser:
						HandleODMobileLogout(action,push);
						break;
					case PushType.CI_TreatmentPlan:
						await HandleTreatmentPlan(action,push);
						break;
					case PushType.CI_RemoveTreatmentPlan:
						await HandleRemoveTreatPlan(action,push);
						break;
				}
			}
			catch(Exception ex){
				// Handler failures break into an attached debugger and are then reported rather
				// than swallowed.
				if(Debugger.IsAttached) {
					Debugger.Break();
				}
				ODException.SubmitUnhandledException.Invoke(ex);//For push notifications, we do not just swallow the exception.  We allow the app to crash in OD Debug mode.
			}
		}

		private async Task HandleCheckinPatient(PushNotificationAction action,PushQueueItem item) {
			// Tags are first name, last name and birthdate as a string of DateTime ticks. Fewer
			// than three tags means the push is dropped.
			if(action.ListTags==null || action.ListTags.Count<3) {
				return;
			}
			CheckinVM ciVM=null;
			CheckinPage ciPage;
			// If the check-in page already shows this patient, the push is a duplicate and is
			// dropped. For example, tags "ann", "lee" and the ticks for the same birthdate match a
			// view model holding "Ann" and "Lee", because names are compared case-insensitively.
			if((ciPage = NavigationManager.Inst.GetRootNavigationPage() as CheckinPage)!=null) {
				ciVM = ciPage.GetViewModel<CheckinVM>();
				if(ciVM.FName?.ToLower()==action.ListTags[0].ToLower()) {
					if(ciVM.LName?.ToLower()==action.ListTags[1].ToLower() && ciVM.Birthdate==new DateTime(long.Parse(action.ListTags[2]))) {
						return;
					}
				}
			}
			else{
				CheckinChecklistPage ciCLPage;
				// This is the same duplicate check against the patient on a checklist page that is
				// already open.
				if((ciCLPage= NavigationManager.Inst.GetRootNavigationPage() as CheckinChecklistPage)!=null) {
					CheckinChecklistVM ciCLVM = ciCLPage.BindingContext as CheckinChecklistVM;
					if(ciCLVM!=null
						&& ciCLVM.Checkin.Patient.FName.ToLower()==action.ListTags[0].ToLower()
						&& ciCLVM.Checkin.Patient.LName.ToLower()==action.ListTags[1].ToLower()
						&& ciCLVM.Checkin.Patient.Birthdate==new DateTime(long.Parse(action.ListTags[2]))
					) {
						return;
					}
				}
			}
			// ciVM is set only when the check-in page is the root and shows a different patient.
			// In every other case a new check-in page is shown first.
			if(ciVM==null){
				ciPage=new CheckinPage();
				ciVM=ciPage.GetViewModel<CheckinVM>();
				NavigationManager.Inst.SetDetailPage(ciPage);
			}
			await ciVM.HandlePushNotification(action,item);
		}

		private async Task HandleAddRemoveSheet(PushNotificationAction action,PushQueueItem item) {
			CheckinChecklistPage ciCLPage;
			// Sheet changes reach only an open checklist page. Otherwise they are dropped.
			if((ciCLPage=NavigationManager.Inst.GetRootNavigationPage() as CheckinChecklistPage)!=null) {
				await ciCLPage.GetViewModel<CheckinChecklistVM>().HandlePushNotification(action,item);
			}
		}

		private void HandleGoToCheckin(PushNotificationAction action,PushQueueItem push) {
			NavigationManager.Inst.SetDetailPage(new CheckinPage());
		}

		private async Task HandleIsAllowedChanged(PushNotificationAction action,PushQueueItem push) {
			if(action.ListTags.IsNullOrEmpty()) {
				return;
			}
			// "1" or "true" means the device is still allowed, and only an open validation-failed
			// page is told. Any other value logs out, with exceptions swallowed, and End does not
			// wait on that logout.
			if(ToBool(action.ListTags[0])){
				ValidationFailedPage valPage;
				if((valPage=NavigationManager.Inst.MainPage as ValidationFailedPage)!=null) {
					ValidationFailedVM valVM=valPage.BindingContext as ValidationFailedVM;
					if(valVM!=null) {
						await valVM.HandlePushNotification(action,push);
					}
				}
			}
			else {
				//clear the navigation stack and go to the cover all page
				ManagerFireAndForget(ODException.SwallowAnyException(async () => {
					await LogoutEvents.Logout(NavigationManager.Inst.GetTopPage().BindingContext as ViewModelBase,false);
				}),false);
			}			
		}

		private void HandleNewEClipboardPrefs(PushNotificationAction action,PushQueueItem push) {
			// Tags in order are allow self check-in, completion message, allow patient picture and
			// get forms on check-in.
			if(action.ListTags==null || action.ListTags.Count<4) {
				return;
			}
			MasterVM.ValidationResult.AllowSelfCheckin=ToBool(action.ListTags[0]);
			MasterVM.ValidationResult.MessageComplete=action.ListTags[1];
			MasterVM.ValidationResult.AllowPatientPicture=ToBool(action.ListTags[2]);
			MasterVM.ValidationResult.DoGetFormsOnCheckin=ToBool(action.ListTags[3]);
			CheckinPage ciPage;
			if((ciPage=NavigationManager.Inst.GetRootNavigationPage() as CheckinPage)!=null) {
				CheckinVM ciVM=ciPage.BindingContext as CheckinVM;
				// Only an idle check-in screen with no names entered is reinitialized, so the new
				// preferences never discard a patient's entry in progress.
				if(ciVM!=null && ciVM.CurCheckinStatus==CheckinStatus.None 
					&& string.IsNullOrEmpty(ciVM.FName) && string.IsNullOrEmpty(ciVM.LName)) 
				{
					ciVM.Reinitialize();
				}
			}
		}

		private Task HandleNewTextMessage(PushNotificationAction action, PushQueueItem push) {
			return SmsManager.Inst.HandlePushNotification(action,push);
		}

		///<summary>Logs out the current user, unless the push names a different user.</summary>
		private void HandleODMobileLogout(PushNotificationAction action,PushQueueItem push) {
			// The first primary key is a user number. An empty or null list logs out whoever is
			// signed in.
			if(!action.ListPrimaryKeys.IsNullOrEmpty() && action.ListPrimaryKeys[0]!=PreferenceXamCache.Inst.CurUserNum) {
				//This logout event does not correspond to the currently logged-in user.
				return;
			}
			ManagerFireAndForget(ODException.SwallowAnyException(async () => {
				await LogoutEvents.Logout(NavigationManager.Inst.GetTopPage().BindingContext as ViewModelBase,false);
			}),false);
		}

		/// <summary>
		/// "1" and "0" are checked first. Any other string goes to bool.TryParse, which leaves
		/// false on failure, so "yes" or null gives false.
		/// </summary>
		private bool ToBool(string value) {
			if(value=="1") {
				return true;
			}
			if(value=="0") {
				return false;
			}
			bool retVal;
			bool.TryParse(value,out retVal);
			return retVal;
		}

		public async Task HandleTreatmentPlan(PushNotificationAction action,PushQueueItem item) {
			// Primary keys are document, patient and treatment plan numbers. Tags are passed on as
			// a value, a bool string and a ticks date.
			if(action.ListPrimaryKeys.Count<3) {
				return;
			}
			long patNum=action.ListPrimaryKeys[1];
			long tpNum=action.ListPrimaryKeys[2];
			Page openPage;
			TreatmentPlanListVM tpLVM;
			// The plan is shown only when the treatment plan list is already open for the same
			// patient. Otherwise a toast explains why and nothing else happens.
			if(!ViewManager.TreatmentPlanVC.IsOpen(out openPage,out tpLVM)) {
				Injection.Resolve<IToast>().ShowToastError("Open the Treatment Plan page and resend to view Treament Plan.",ToastLength.Short);
				return;
			}
			else {
				if(tpLVM.PatNum!=patNum) {
					Injection.Resolve<IToast>().ShowToastError("Only one patient can view Treatment Plans at a time.",ToastLength.Short);
					return;
				}
			}
			tpLVM=null;
			long docNum=action.ListPrimaryKeys[0];
			byte[] data=await ConnectionManager.Inst.RunWebGetMobileDataBytes(tpLVM,docNum);
			// A failed download or a failed save ends the handler without any message.
			if(data==null) {
				return;
			}
			string filePath=await StorageManager.TrySavePdfAsync(docNum.ToString(),data);
			if(filePath==null) {
				return;
			}
			//Keep this last and do no web service calls in this method, as it will attempt to navigate to the newly added TP.
			await TreatmentPlanListVM.PassTpToViewModel(patNum,action.ListTags[0],filePath,tpNum,bool.Parse(action.ListTags[1]),new DateTime(long.Parse(action.ListTags[2])));
		}

		private async Task HandleRemoveTreatPlan(PushNotificationAction action,PushQueueItem push) {
			// Key 0 is the patient and key 1 is passed to the removal. The push is ignored unless
			// the list is open for that patient.
			if(action.ListPrimaryKeys.Count<2) {
				return;
			}
			long patNum=action.ListPrimaryKeys[0];
			Page openPage;
			TreatmentPlanListVM tpLVM;
			if(!ViewManager.TreatmentPlanVC.IsOpen(out openPage,out tpLVM) || tpLVM.PatNum!=patNum) {
				return;
			}
			await tpLVM.TryRemoveTreatmentPlan(action.ListPrimaryKeys[1]);
		}

	}
}
