/*
 * Deserializes a queued push's NotificationJson into a PushNotificationAction and routes on
 * TypeOfPush to a handler. Each handler inspects the current navigation root and either forwards
 * the action to that page's view model or changes pages. ListTags carries positional arguments
 * whose meaning each handler fixes, and handlers return without acting when too few tags arrive.
 * Unknown types are ignored, and any exception is reported instead of rethrown.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PritaVia.Base;
using PritaVia.Shared.Checkin;
using WeldaNex.WebTypes;
using Xamarin.Forms;

namespace PritaVia.Shared {
	public static class PushProcessor {
		public static async Task ProcessPushNotification(PushQueueItem push) {
			try {
				PushNotificationAction action = JsonConvert.DeserializeObject<PushNotificationAction>(push.NotificationJson);
				switch(action.TypeOfPush) {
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
					default:
						return;//PushType.None or out of date. Just ignore.
				}
			}
			catch (Exception exUnhandled) {
				// Breaks into an attached debugger first, then reports; the method still completes
				// normally.
				if(Debugger.IsAttached) { Debugger.Break(); }
				ODException.SubmitUnhandledException(exUnhandled, false);
			}
		}

		private static async Task HandleCheckinPatient(PushNotificationAction action, PushQueueItem item) {
			// The tags are first name, last name and birthdate as DateTime ticks read with
			// long.Parse; with fewer than three tags nothing happens.
			if(action.ListTags == null || action.ListTags.Count < 3) { return; }
			CheckinVM checkinVm = null;
			CheckinPage checkinPageOld = NavigationManager.Inst.GetRootNavigationPage() as CheckinPage;
			// A push for the patient already on screen is dropped. Names compare
			// case-insensitively and the birthdate by exact ticks, so the same day with a
			// different time counts as another patient.
			if(checkinPageOld != null) { //Normal checkin not filling out forms
				checkinVm = checkinPageOld.GetViewModel<CheckinVM>();
				if(checkinVm.FName?.ToLower() == action.ListTags[0].ToLower()) {
					if(checkinVm.LName?.ToLower() == action.ListTags[1].ToLower() 
						&& checkinVm.Birthdate == new DateTime(long.Parse(action.ListTags[2]))) 
					{
						//This is a duplicate of the patient that is currently being checked in.
						return;
					}
				}
			} else {//On checkin checklist
				CheckinChecklistPage checklistPage = NavigationManager.Inst.GetRootNavigationPage() as CheckinChecklistPage;
				if(checklistPage != null 
					&& checklistPage.BindingContext is CheckinChecklistVM checkinChecklistVm
					&& checkinChecklistVm.Checkin.Patient.FName.ToLower() == action.ListTags[0].ToLower()
					&& checkinChecklistVm.Checkin.Patient.LName.ToLower() == action.ListTags[1].ToLower()
					&& checkinChecklistVm.Checkin.Patient.Birthdate == new DateTime(long.Parse(action.ListTags[2])))
				{
					return;//This is a duplicate push to the patient that is currently being checked in.
				}
			}
			// checkinVm is set only when the root was already a CheckinPage. From the checklist or
			// any other root, a new CheckinPage replaces the detail page before its view model
			// handles the push.
			if(checkinVm == null) {
				checkinPageOld = new CheckinPage();
				checkinVm = checkinPageOld.GetViewModel<CheckinVM>();
				NavigationManager.Inst.SetDetailPage(checkinPageOld);
			}
			await checkinVm.HandlePushNotification(action, item);
		}

		private static async Task HandleAddRemoveSheet(PushNotificationAction action, PushQueueItem item) {
			CheckinChecklistPage checklistPage = NavigationManager.Inst.GetRootNavigationPage() as CheckinChecklistPage;
			// Sheet changes reach only a checklist that is currently the root; otherwise the push
			// is dropped.
			if(checklistPage != null) {
				CheckinChecklistVM checklistVm = checklistPage.GetViewModel<CheckinChecklistVM>();
				await checklistVm.HandlePushNotification(action, item);
			}
		}

		private static void HandleGoToCheckin(PushNotificationAction action, PushQueueItem push) {
			CheckinPage checkinPage = new CheckinPage();
			NavigationManager.Inst.SetDetailPage(checkinPage);
		}

		private static async Task HandleIsAllowedChanged(PushNotificationAction action, PushQueueItem push) {
			if(action.ListTags.IsNullOrEmpty()) { return; }
			// A true first tag is forwarded only when the main page is a ValidationFailedPage; on
			// any other page it has no effect.
			if(ToBool(action.ListTags[0])) {//Device was validated
				//Send DeviceValidation to any page. ValidationPage will take care of it.
				ValidationFailedPage validationFailedPage = NavigationManager.Inst.MainPage as ValidationFailedPage;
				if(validationFailedPage != null && validationFailedPage.BindingContext is ValidationFailedVM vm) {
					await vm.HandlePushNotification(action, push);
				}
			}
			else {//Device was invalidated. Logout.
				// A false first tag logs out using the top page's binding context, which becomes
				// null when it is not a ViewModelBase.
				await LogoutEvents.Logout(NavigationManager.Inst.GetTopPage().BindingContext as ViewModelBase);
			}
		}

		private static void HandleNewEClipboardPrefs(PushNotificationAction action, PushQueueItem push) {
			if(action.ListTags == null || action.ListTags.Count < 4) { return; }
			// The tags are, in order: self check-in allowed, completion message, patient picture
			// allowed, and get forms on check-in. They overwrite the shared validation result
			// before any page is checked.
			MasterVM.ValidationResult.AllowSelfCheckin = ToBool(action.ListTags[0]);
			MasterVM.ValidationResult.MessageComplete = action.ListTags[1];
			MasterVM.ValidationResult.AllowPatientPicture = ToBool(action.ListTags[2]);
			MasterVM.ValidationResult.DoGetFormsOnCheckin = ToBool(action.ListTags[3]);
			CheckinPage checkinPage = NavigationManager.Inst.GetRootNavigationPage() as CheckinPage;
			if(checkinPage == null || !(checkinPage.BindingContext is CheckinVM checkinVm)) { return; }
			// Reinitializes only an idle page, meaning status GetPatientInfo with both names
			// empty. If FName "Ann" has been typed, the page keeps that entry.
			if(checkinVm.CurCheckinStatus != CheckinStatus.GetPatientInfo || //If patient isn't already put in
				!(string.IsNullOrEmpty(checkinVm.FName) && string.IsNullOrEmpty(checkinVm.LName))) //If present
			{
				//Refreshing the prefs (earlier) should update the current patient UI.
				return;
			}
			checkinVm.Reinitialize();//A push notification has been sent, refresh the settings for the check-in page
		}

		private static bool ToBool(string value) {
			if(value == "1") {//MySQL DB
				return true;
			}
			if(value == "0") {//MySQL DB
				return false;
			}
			// Other text goes through bool.TryParse, so "True" or "false" in any case parse, and
			// anything unparsable, including null, yields false.
			bool.TryParse(value, out bool result);
			return result;
		}
	}
}
