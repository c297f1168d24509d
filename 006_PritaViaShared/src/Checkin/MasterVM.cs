/*
 * Checks that the device belongs to a valid session when the master page is shown, and shares the
 * result through static fields: ValidationResult, read by CheckinVM, and CanTakePhoto, read when a
 * check-in is submitted. On failure the app's main page is replaced with a validation failed page.
 * On success the camera is checked and an open check-in screen is refreshed. Push processing
 * starts in both cases. The class also links an appointment's clinic, providers and operatory to
 * the lists sent with a check-in.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;
using Plugin.Media;
using PritaVia.Base;
using RenneRen;
using System.Linq;

namespace PritaVia.Shared.Checkin
{
	public class MasterVM : ViewModelBase, IRepairXamModelFKs
	{
		public static ValidationResultX ValidationResult = new ValidationResultX();
		public static bool CanTakePhoto = false;

		public override async Task OnPagePushed() {
			await PerformSessionValidation();
		}

		public async Task PerformSessionValidation() {
			await ShowLoadingPage("Validating Session...");
			try {
				ProcessXamarin.SetRepairXamModelFKHandler(this);
				// The logout action unregisters push, ends all managers and clears stored
				// properties and cached preferences.
				LogoutEvents.SetVersionedLogout(async (b) => {
					await ODException.SwallowAnyException(async () => {
						await Injection.Resolve<IDeviceValidation>().UnregisterDeviceForPush();
					});
					await (ManagerAbs.EndAllManagers());
					await PersistentProperties.ClearAll();
					await (PreferenceXamCache.Inst.ClearAll());
				});
				string odDeviceName = Injection.Resolve<IDeviceInfo>().GetDeviceName();
				string curDeviceID = PreferenceXamCache.Inst.DeviceID;
				string uniqueIdCur = Injection.Resolve<IDeviceInfo>().GetUniqueIdentifier();
				if(CodeBase.ODBuild.IsDebug()) {
					uniqueIdCur = "DEBUG_ID";
				}
				// Preset to invalid, so an exception from the call below leaves the device marked
				// invalid.
				ValidationResult = new ValidationResultX() { IsDeviceValid = false };
				string error = "";
				string details = "";
				try {
					ValidationResult = await Injection.Resolve<IDeviceValidation>().IsDeviceValid(odDeviceName, uniqueIdCur, curDeviceID, PreferenceXamCache.Inst.ClinicNum, false);
					// The device ID is stored only after a successful call.
					PreferenceXamCache.Inst.DeviceID = uniqueIdCur;
				}
				catch(System.Exception ex) {
					error = "Could not connect to database. Make sure that your eConnector is running.";
					details = ex.Message;
				}
				//Each instance of our app needs to start listening to push notifications and register the device.
				await ODException.SwallowAnyException(async () => {
					await Injection.Resolve<IDeviceValidation>().RegisterDeviceForPush();
				});
				if(!ValidationResult.IsDeviceValid) {
					// The error and details stay empty when the call worked but the device was
					// judged invalid.
					ValidationFailedPage validationFailedPage = new ValidationFailedPage();
					(validationFailedPage).GetViewModel<ValidationFailedVM>().Help = error;
					(validationFailedPage).GetViewModel<ValidationFailedVM>().Details = details;
					NavigationManager.Inst.MainPage = validationFailedPage;
				}
				else {
					//Create instance of Camera for the record here.
					if(await CrossMedia.Current.Initialize()) {
						// Left false if the camera plugin fails to initialize.
						CanTakePhoto = CrossMedia.IsSupported && CrossMedia.Current.IsTakePhotoSupported && CrossMedia.Current.IsCameraAvailable;
					}

					//When the application is running and we are on the checkin screen, we should update the screen again if the properties for self-checkin or
					//taking a photo are changed on the workstation (doesn't matter if this is the one that validated or not).
					if(NavigationManager.Inst.GetRootNavigationPage() is CheckinPage checkin
						&& checkin.BindingContext is CheckinVM checkinVM) {
						checkinVM.Reinitialize();
					}
				}
				// Runs whether validation passed or failed.
				await PushProcessor.Inst.Init();
			} finally {
				await HideLoadingPage();
			}
		}

		/// <summary>
		/// Each appointment's clinic, hygienist, operatory and provider are looked up by number in
		/// the lists carried by the CheckinX, and hygienists are looked up among the providers. A
		/// missing list or number leaves that link null. The result is true if any appointment got
		/// at least one link. For example, with two appointments where only the second has a
		/// matching provider, the result is true.
		/// </summary>
		public bool RepairForeignKeys(object objCur, bool doRepairAll=false) {
			bool doRepairFk = false;
			if(objCur is CheckinX checkinX 
				&& !checkinX.Appointments.IsNullOrEmpty()) 
			{
				foreach(AppointmentX apptX in checkinX.Appointments) {
					apptX.Clinic = checkinX.Clinics?.FirstOrDefault(x => x.ClinicNum == apptX.ClinicNum);
					apptX.Hygienist = checkinX.Providers?.FirstOrDefault(x => x.ProvNum == apptX.HygNum);
					apptX.Operatory = checkinX.Ops?.FirstOrDefault(x => x.OperatoryNum == apptX.OperatoryNum);
					apptX.Provider = checkinX.Providers?.FirstOrDefault(x => x.ProvNum == apptX.ProvNum);
					doRepairFk |= (apptX.Clinic != null
						|| apptX.Hygienist != null
						|| apptX.Operatory != null
						|| apptX.Provider != null);
				}
			}
			return doRepairFk;
		}
	}
}
