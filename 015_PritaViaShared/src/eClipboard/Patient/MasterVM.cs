/*
 * Validates the device session each time the page is pushed, behind a loading page. It first
 * records camera support and registers this view model for foreign-key repair. It also registers a
 * logout routine that clears device and cached state. It then asks the device validation service
 * about this device and branches. BYOD sessions, except the demo token, request two-factor
 * authentication and open ByodValidationPage. Other sessions either show ValidationFailedPage or
 * soft-reset caches and start push processing.
 */
using System;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using Xamarin.Forms;
using RenneRen;
using Plugin.Media;
using System.Linq;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamPage(forceAddingToDependenceResoler:false)]
	public class MasterVM : ViewModelBase, IRepairXamModelFKs
	{
		/// <summary>
		/// Static and shared; reassigned to an invalid result before each validation, so a throwing
		/// service call leaves IsDeviceValid false.
		/// </summary>
		public static ValidationResultX ValidationResult = new ValidationResultX();
		public static bool CanTakePhoto = false;

		public override async Task OnPagePushed()
		{
			await PerformSessionValidation();
		}

		public async Task PerformSessionValidation()
		{
			await ShowLoadingPage("Validating Session...");

			// CanTakePhoto is only updated when the media plugin initializes; otherwise it keeps
			// its prior value, which starts as false.
			if (await CrossMedia.Current.Initialize())
			{
				CanTakePhoto = CrossMedia.IsSupported && CrossMedia.Current.IsTakePhotoSupported && CrossMedia.Current.IsCameraAvailable;
			}

			//Set this vm to be used for repairing foreign keys
			ProcessXamarin.SetRepairXamModelFKHandler(this);

			//Set force logout to reset some data
			LogoutEvents.SetVersionedLogout(async _ =>
			{
                await Injection.Resolve<IMobileAppDevice>().SetDevicePageForDevice(0);
                VersionBridge.Inst.Reset();
                // Push unregistration is wrapped so that a failure there does not stop the
                // managers, properties and cache from being cleared.
                await ODException.SwallowAnyException(async () => { await Injection.Resolve<IDeviceValidation>().UnregisterDeviceForPush(); });
				await ManagerAbs.EndAllManagers();
				await PersistentProperties.ClearAll();
				await PreferenceXamCache.Inst.ClearAll();
			});

			var deviceNameCur = Injection.Resolve<IDeviceInfo>().GetDeviceName();
			// The stored ID is read before the call; it is overwritten with the current unique ID
			// only after validation returns without throwing.
			var deviceIDBackup = PreferenceXamCache.Inst.DeviceID;
			var uniqueIdCur = Injection.Resolve<IDeviceInfo>().GetUniqueIdentifier();
			if (CodeBase.ODBuild.IsDebug())
			{
				uniqueIdCur = "DEBUG_ID";
			}

			ValidationResult = new ValidationResultX
			{
				IsDeviceValid = false
			};
			// Both stay empty unless the service call throws; they fill the Help and Details of
			// the failure page below.
			var error = "";
			var details = "";
			try
			{
				ValidationResult = await Injection.Resolve<IDeviceValidation>().IsDeviceValid(
					deviceNameCur,
					uniqueIdCur,
					deviceIDBackup,
					PreferenceXamCache.Inst.ClinicNum,
					PersistentProperties.IsByodSession
				);
				PreferenceXamCache.Inst.DeviceID = uniqueIdCur;
			}
			catch (Exception ex)
			{
				error = "Could not connect to database. Make sure that your eConnector is running.";
				details = ex.Message;

				// Non-BYOD sessions fall through with IsDeviceValid still false, ending on
				// ValidationFailedPage with the connection message.
				if (PersistentProperties.IsByodSession)
				{
					await DisplayAlert("Error", "Unable to connect to your practice. Please try again.", "Ok");
					await LogoutEvents.Logout(this, isSilent:false);//will go to regular checkin page
					await HideLoadingPage();
					return;
				}
			}

			// Push registration is attempted whatever the validation outcome, and any exception it
			// raises is ignored.
			await ODException.SwallowAnyException(async () => { await Injection.Resolve<IDeviceValidation>().RegisterDeviceForPush();  });

			// The demo token skips the two-factor request and takes the device-validity branch
			// instead.
			if (PersistentProperties.IsByodSession && PersistentProperties.GetByodToken() != "demo123")
			{
				Tuple<long, string> result = null;
				// Stays empty on success; each failure handler sets a non-empty message, which the
				// check below turns into an alert plus logout.
				string errorMessage = "";
				await ConnectionManager.Inst.RunWebMethod(async () =>
				{
					result = await Injection.Resolve<ICheckinStart>().SendByod2FactorAuth(
						PersistentProperties.GetByodToken()
					);
				}
				, async webEx =>
				{
					errorMessage = "A connection issue occurred. Please try again.";
				}
				, async xamEx =>
				{
					errorMessage = xamEx.Message;
				}
				,async ex =>
				{
					errorMessage = "An unknown error occured. Please contact your office.";
				}
                , useCustomerImpactAction:true);

				if (!string.IsNullOrEmpty(errorMessage))
				{
                    await DisplayAlert("Error", errorMessage, "Ok");
                    await LogoutEvents.Logout(this, isSilent:false);//will go to regular checkin page
					await HideLoadingPage();
					return;
				}

				NavigationManager.Inst.SetDetailPage(new ByodValidationPage(result.Item1, result.Item2, ValidationResult.MobileAppDeviceNum));
			}
			else
			{
				if (!ValidationResult.IsDeviceValid)
				{
					var validationFailedPage = new ValidationFailedPage();
					validationFailedPage.GetViewModel<ValidationFailedVM>().Help = error;
					validationFailedPage.GetViewModel<ValidationFailedVM>().Details = details;
					// This replaces the whole main page, not just the detail page.
					NavigationManager.Inst.MainPage = validationFailedPage;
				}
				else
				{
					try
					{
						// If the reset throws XamException, the failure page is shown and the
						// method returns before push processing starts.
						await SoftResetApplication();
					}
					catch (XamException ex)
					{
						var validationFailedPage = new ValidationFailedPage();
						validationFailedPage.GetViewModel<ValidationFailedVM>().Help = "Error";
						validationFailedPage.GetViewModel<ValidationFailedVM>().Details = ex.Message;
						NavigationManager.Inst.MainPage = validationFailedPage;
						return;
					}
				}
				// Reached both for an invalid device and after a successful reset.
				await PushProcessor.Inst.Init();
			}

			await HideLoadingPage();
		}

		/// <summary>
		/// Links each appointment to the clinic, hygienist, operatory and provider with matching
		/// numbers from the same check-in; a missing list or no match leaves that link null.
		/// Returns true when at least one appointment got any non-null link. Returns false for
		/// non-check-in objects and for null or empty appointment lists.
		/// </summary>
		public bool RepairForeignKeys(object objCur, bool load = false)
		{
			bool retVal = false;

			if (objCur is CheckinX checkin && !checkin.Appointments.IsNullOrEmpty())
			{
				foreach (AppointmentX apptX in checkin.Appointments)
				{
					apptX.Clinic = checkin.Clinics?.FirstOrDefault(x => x.ClinicNum == apptX.ClinicNum);
					apptX.Hygienist = checkin.Providers?.FirstOrDefault(x => x.ProvNum == apptX.HygNum);
					apptX.Operatory = checkin.Ops?.FirstOrDefault(x => x.OperatoryNum == apptX.OperatoryNum);
					apptX.Provider = checkin.Providers?.FirstOrDefault(x => x.ProvNum == apptX.ProvNum);
					retVal |= (apptX.Clinic != null || apptX.Hygienist != null || apptX.Operatory != null || apptX.Provider != null);
				}
			}

			return retVal;
		}

		/// <summary>
		/// Caches are refreshed first, then the signal processor, and CheckinVM reinitializes only
		/// if it resolves to a non-null instance.
		/// </summary>
		public static async Task SoftResetApplication()
		{
			//Get any data from the web that is needed
			//Refresh/clinic list
			await eClipCacheManager.Inst.Init();
			//Any callback that the signal processor had assigned to it
			await eClipSignalProcessor.Inst.Init();
			//Update the visual settings/preferences
			Injection.ResolveVM<CheckinVM>()?.Reinitialize();
		}
    }
}
