/*
 * Checks the device session when the page is pushed and then sends the app to its next page.
 * PerformSessionValidation records camera support, registers the foreign-key repair handler and
 * the logout routine, and checks the device. It then takes the BYOD path (two-factor check, then
 * the validation page) or the device path (failure page, or soft reset and push setup). The
 * validation result and camera flag are static so other code can read them. RepairForeignKeys
 * links each appointment in a check-in to its clinic, provider, hygienist and operatory.
 */
using System.Linq;
using System.Threading.Tasks;
using System;
using PritaVia.Base;
using Xamarin.Forms;
using RenneRen;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.Managers.Common;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamPage(14)]
    public class MasterVM : ViewModelBase, IRepairXamModelFKs
    {

        public override async Task OnPagePushed()
        {
            await PerformSessionValidation();
        }

        /// <summary>
        /// Reset to an invalid result before each check and read later, for example for
        /// MobileAppDeviceNum.
        /// </summary>
        public static ValidationResultX ValidationResult = new ValidationResultX();
        public static bool CanTakePhoto = false;

        public async Task PerformSessionValidation()
        {
            await ShowLoadingPage("Validating Session...");
            
            // CanTakePhoto changes only when Initialize returns true; otherwise it keeps its
            // previous value, which starts as false.
            if (await Plugin.Media.CrossMedia.Current.Initialize())
            {
                CanTakePhoto = Plugin.Media.CrossMedia.IsSupported && Plugin.Media.CrossMedia.Current.IsTakePhotoSupported && Plugin.Media.CrossMedia.Current.IsCameraAvailable;
            }

            ProcessXamarin.SetRepairXamModelFKHandler(this);
            // On logout, in order: set device page 0, reset the bridge, unregister push (failures
            // ignored), end all managers, then clear persistent properties and cached preferences.
            LogoutEvents.SetVersionedLogout(async _ =>
            {
                await Injection.Resolve<IMobileAppDevice>().SetDevicePageForDevice(0);
                VersionBridge.Inst.Reset();

                await ODException.SwallowAnyException(async () =>
                {
                    await Injection.Resolve<IDeviceValidation>().UnregisterDeviceForPush();
                });

                await ManagerAbs.EndAllManagers();
                await PersistentProperties.ClearAll();
                await PreferenceXamCache.Inst.ClearAll();
            });

            string deviceName = Injection.Resolve<IDeviceInfo>().GetDeviceName();
            string uuid = PreferenceXamCache.Inst.DeviceID;
            string uniqueIdCur = Injection.Resolve<IDeviceInfo>().GetUniqueIdentifier();
            // Debug builds send a fixed identifier in place of the device's own.
            if (CodeBase.ODBuild.IsDebug())
            {
                uniqueIdCur = $"DEBUG_ID";
            }
            // Set first so that, if IsDeviceValid throws, the device counts as invalid.
            ValidationResult = new ValidationResultX { IsDeviceValid = false };

            string error = "";
            string details = "";

            try
            {
                ValidationResult = await Injection.Resolve<IDeviceValidation>().IsDeviceValid(deviceName, uniqueIdCur, uuid, PreferenceXamCache.Inst.ClinicNum, PersistentProperties.IsByodSession);
                // The device ID is stored only after the check returns without an exception.
                PreferenceXamCache.Inst.DeviceID = uniqueIdCur;
            }
            catch (Exception ex)
            {
                error = "Could not connect to database. Make sure that your eConnector is running.";
                details = ex.Message;
                
                // In BYOD a connection failure ends the session here. On a device, error and
                // details are carried on to the failure page below.
                if (PersistentProperties.IsByodSession)
                {
                    await DisplayAlert("Error", "Unable to connect to your practice. Please try again.", "Ok");
                    await LogoutEvents.Logout(this);
                    await HideLoadingPage();
                    return;
                }
            }
            
            // Every path that reaches this point tries push registration, and its failures are
            // ignored.
            await ODException.SwallowAnyException(async () =>
            {
                await Injection.Resolve<IDeviceValidation>().RegisterDeviceForPush();
            });

            if (PersistentProperties.IsByodSession)
            {
                Tuple<long, string> result = null;

                string errorMessage = "";
                // Each error handler only records a message; any non-empty message below causes
                // logout and an early return.
                await ConnectionManager.Inst.RunWebMethod(
                    async () =>
                    {
                        result = await Injection.Resolve<ICheckinStart>().SendByod2FactorAuth(PersistentProperties.GetByodToken());
                    },
                    webEx =>
                    {
                        errorMessage = "A connection issue occurred. Please try again.";
                        return Task.CompletedTask;
                    },
                    xamEx =>
                    {
                        errorMessage = xamEx.Message;
                        return Task.CompletedTask;
                    },
                    ex =>
                    {
                        errorMessage = "An unknown error occured. Please contact your office.";
                        return Task.CompletedTask;
                    });

                
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    await DisplayAlert("Error", errorMessage, "Ok");
                    await LogoutEvents.Logout(this);
                    await HideLoadingPage();
                    return;
                }

                NavigationManager.Inst.SetDetailPage(new ByodValidationPage(result.Item1, result.Item2, ValidationResult.MobileAppDeviceNum));
            } else
            {
                // If IsDeviceValid returned an invalid result without throwing, error and details
                // are still empty on the failure page.
                if (ValidationResult.IsDeviceValid == false)
                {
                    ValidationFailedPage page = new ValidationFailedPage();

                    var vm = page.GetViewModel<ValidationFailedVM>();
                    vm.Help = error;
                    vm.Details = details;

                    NavigationManager.Inst.MainPage = page;
                }
                else
                {
                    // A XamException from the reset shows the failure page and returns, so
                    // PushProcessor is not started.
                    try
                    {
                        await SoftResetApplication();
                    }
                    catch (XamException ex)
                    {
                        var page = new ValidationFailedPage();

                        var vm = page.GetViewModel<ValidationFailedVM>();
                        vm.Help = "Error";
                        vm.Details = ex.Message;

                        NavigationManager.Inst.MainPage = page;
                        return;
                    }
                }

                await PushProcessor.Inst.Init();
            }

            await HideLoadingPage();
        }

        /// <summary>
        /// Each link is overwritten, so an id with no match, or a null source list, leaves that
        /// link null. The result is true if any appointment got at least one link; with two
        /// appointments where only one matches a clinic, it is true.
        /// </summary>
        public bool RepairForeignKeys(object objCur, bool verbose = false)
        {
            bool retVal = false;

            if (objCur is CheckinX checkinX && checkinX.Appointments.IsNullOrEmpty() == false)
            {
                foreach (AppointmentX apptX in checkinX.Appointments)
                {
                    apptX.Clinic = checkinX.Clinics?.FirstOrDefault(x => x.ClinicNum == apptX.ClinicNum);
                    apptX.Hygienist = checkinX.Providers?.FirstOrDefault(x => x.ProvNum == apptX.HygNum);
                    apptX.Operatory = checkinX.Ops?.FirstOrDefault(x => x.OperatoryNum == apptX.OperatoryNum);
                    apptX.Provider = checkinX.Providers?.FirstOrDefault(x => x.ProvNum == apptX.ProvNum);
                    retVal |= apptX.Clinic != null || apptX.Hygienist != null || apptX.Operatory != null || apptX.Provider != null;
                }
            }

            return retVal;
        }

        /// <summary>
        /// The cache manager starts before the signal processor that is typed on it, and CheckinVM
        /// is reinitialized last, only if it resolves.
        /// </summary>
        public static async Task SoftResetApplication()
        {
            await CacheManagerAbs<eClipCacheManager>.Inst.Init();
            await SignalProcessorAbs<eClipSignalProcessor, eClipCacheManager>.Inst.Init();
            Injection.ResolveVM<CheckinVM>()?.Reinitialize();
        }
    }
}
