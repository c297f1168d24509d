/*
 * Validates the device session each time the page is pushed, then routes the app by session type.
 * It first checks camera support, installs this object as the foreign-key repair handler and
 * installs a logout handler, then asks the device validation service whether the device is valid.
 * BYOD sessions skip push registration and request a two-factor code instead, ending on a
 * validation page or logging out on any error. Clipboard sessions register for push, then either
 * show a failure page or reinitialize the check-in view model before starting push processing. The
 * public static fields expose the outcome outside this instance.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Net;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;

using WeldaNex.eClipboard;
using PritaViaInterface;
using ODCommon;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Pages;
using PritaVia.Shared.eClipboard.Common;
using CodeBase;


namespace PritaVia.Shared.eClipboard.Patient {
	public class MasterVM : ViewModelBase, IRepairXamModelFKs {
		public static ValidationResultX ValidationResult = new ValidationResultX();
		/// <summary>
		/// Stays false unless the media plugin initializes and reports support, photo capability
		/// and an available camera.
		/// </summary>
		public static bool CanTakePhoto = false;
		#region Overrides
		public override async Task OnPagePushed() {
			await PerformSessionValidation();
		}
		#endregion Overrides
		public async Task PerformSessionValidation() {

			await ShowLoadingPage("Validating Session...");


			//init Xamarin Media Plugin (even if I don't use it for this particular page)
			if(await CrossMedia.Current.Initialize()) {
				CanTakePhoto = CrossMedia.IsSupported && CrossMedia.Current.IsTakePhotoSupported && CrossMedia.Current.IsCameraAvailable;
			}


			ProcessXamarin.SetRepairXamModelFKHandler(this);

			// Installed before validation so that any logout, including the early BYOD logouts
			// below, unregisters push while ignoring failures, ends all managers and clears
			// persisted properties and cached preferences.
			LogoutEvents.SetVersionedLogout(async isServerVersionChange => {
				await ODException.SwallowAnyException(async () => {
					await Injection.Resolve<IDeviceValidation>().UnregisterDeviceForPush();
				});
				await ManagerAbs.EndAllManagers();
				await PersistentProperties.ClearAll();
				await PreferenceXamCache.Inst.ClearAll();
			});

			
			string nameCur = Injection.Resolve<IDeviceInfo>().GetDeviceName();
			string deviceIdPrefs = PreferenceXamCache.Inst.DeviceID;
			string uniqueIdCur = Injection.Resolve<IDeviceInfo>().GetUniqueIdentifier();
			if(ODBuild.IsDebug()) {
				uniqueIdCur = "DEBUG_ID";
			}
			//during a byod session, the device doesn't need to be registered as a patient portal device so a unique id isn't necessary
			if(PersistentProperties.IsByodSession) {
				uniqueIdCur = "";
			}
			// Starts as invalid so that if the validation call throws, the check near the end
			// shows the failure page with the connection help text and the exception message.
			ValidationResult = new ValidationResultX() { IsDeviceValid = false };
			string error = "";
			string details = "";

			try {
				ValidationResult = await Injection.Resolve<IDeviceValidation>().IsDeviceValid(nameCur, uniqueIdCur, deviceIdPrefs, PreferenceXamCache.Inst.ClinicNum);
				// Written only after a successful call, so on failure the cached DeviceID keeps
				// its previous value.
				PreferenceXamCache.Inst.DeviceID = uniqueIdCur;
			}
			catch(Exception ex) {
				error = "Could not connect to database. Make sure that your eConnector is running.";
				details = ex.Message;
				
				if(PersistentProperties.IsByodSession) {
					await DisplayAlert("Error", "Unable to connect to your practice. Please try again.", "Ok");
					await LogoutEvents.Logout(this, false, "");
					await HideLoadingPage();
					return;
				}
			}

			//no byod sessions need registered to receive notifications
			if(PersistentProperties.IsByodSession) {
				Tuple<long, string> result = null;
				string errorMessage = "";
				// Each error handler sets errorMessage, so an empty message after the call counts
				// as success, and the two items of result feed the BYOD validation page.
				await ConnectionManager.Inst.RunWebMethod(async () => {
					result = await Injection.Resolve<ICheckinStart>().SendByod2FactorAuth(PersistentProperties.GetByodToken());
				}, async (WebException webEx) => {
					errorMessage = "A connection issue occurred. Please try again.";
				}, async (XamException xamEx) => {
					errorMessage = xamEx.Message;
				}, async (Exception ex) => {
					errorMessage = "An unknown error occured. Please contact your office.";
				}, reinitAndRetry: true);
				if(!string.IsNullOrEmpty(errorMessage)) {
					await DisplayAlert("Error", errorMessage, "Ok");
					await LogoutEvents.Logout(this, false, "");
					await HideLoadingPage();
					return;
				}
				NavigationManager.Inst.SetDetailPage(new ByodValidationPage(result.Item1, result.Item2));
				await HideLoadingPage();
				// BYOD sessions return here, so they never register for push or reach
				// PushProcessor.Init.
				return;
			}
			else {//if this session is on a clipboard try to register this patients phone to recieve notifications from the office
				await ODException.SwallowAnyException(async () => {
					await Injection.Resolve<IDeviceValidation>().RegisterDeviceForPush();
				});
			}

			// Reached only on clipboard sessions; help and details stay empty unless the
			// validation call threw.
			if(!ValidationResult.IsDeviceValid) {
				ValidationFailedPage page = new ValidationFailedPage();
				page.GetViewModel<ValidationFailedVM>().Help = error;
				page.GetViewModel<ValidationFailedVM>().Details = details;
				NavigationManager.Inst.MainPage = page;
			}
			else {
				//go back to checkin page before pushing any selection pages
				if(NavigationManager.Inst.GetRootNavigationPage() is CheckinPage && (NavigationManager.Inst.GetRootNavigationPage() as CheckinPage).BindingContext is CheckinVM cvm) {
					cvm.Reinitialize();
				}

			}

			//begin Pushing push notifications if connected and have s device id
			await PushProcessor.Inst.Init();
			await HideLoadingPage();
		}
		/// <summary>
		/// Relinks each appointment in a CheckinX to its clinic, hygienist, operatory and provider
		/// by matching numbers against lists on the same object, leaving null for a missing list or
		/// unmatched number. For example, an appointment with ClinicNum 3 and a clinic numbered 3
		/// in Clinics gets that clinic, which makes the result true even if the other three lookups
		/// fail. Other object types and empty appointment lists return false.
		/// </summary>
		public bool RepairForeignKeys(object objCur, bool allValuesReq = false) {
			bool hasRemovedFK = false;
			if(objCur is CheckinX checkinInfo && !checkinInfo.Appointments.IsNullOrEmpty()) {
				foreach(AppointmentX apptX in checkinInfo.Appointments) {
					apptX.Clinic = checkinInfo.Clinics?.FirstOrDefault(x => x.ClinicNum == apptX.ClinicNum);
					apptX.Hygienist = checkinInfo.Providers?.FirstOrDefault(x => x.ProvNum == apptX.HygNum);
					apptX.Operatory = checkinInfo.Ops?.FirstOrDefault(x => x.OperatoryNum == apptX.OperatoryNum);
					apptX.Provider = checkinInfo.Providers?.FirstOrDefault(x => x.ProvNum == apptX.ProvNum);
					hasRemovedFK |= apptX.Clinic != null || apptX.Hygienist != null || apptX.Operatory != null || apptX.Provider != null;
				}
			}
			return hasRemovedFK;
		}
	}
}
