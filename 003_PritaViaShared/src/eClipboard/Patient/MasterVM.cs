/*
 * Validates the device session when the master page is pushed, then wires home-page navigation for
 * the current app target. PerformSessionValidation shows a loading page, checks camera support,
 * registers this object as the foreign-key repair handler and installs the logout cleanup. It then
 * asks IDeviceValidation whether the device is valid. A BYOD session continues to the two-factor
 * code step. Other sessions get a failure page or a soft reset of caches, then push setup and
 * InitializeApp. The public static fields keep the latest validation and camera results for all
 * instances.
 */
using CodeBase;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.Managers.Common;
using RenneRen;
using Plugin.Media;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Patient
{
  [XamPage(14, false)]
  public class MasterVM : ViewModelBase, IRepairXamModelFKs
  {
    /// <summary>
    /// Replaced on every validation run.
    /// </summary>
    public static ValidationResultX ValidationResult = new ValidationResultX();


    /// <summary>
    /// Only updated when CrossMedia initializes; otherwise it keeps its current value.
    /// </summary>
    public static bool CanTakePhoto = false;

    #region Methods
    public override async Task OnPagePushed()
    {
      // Validation runs again each time this page is pushed.
      await PerformSessionValidation();
    }

    public async Task PerformSessionValidation()
    {
      await ShowLoadingPage("Validating Session...");

      if (await CrossMedia.Current.Initialize())
      {
        CanTakePhoto = CrossMedia.IsSupported && CrossMedia.Current.IsTakePhotoSupported && CrossMedia.Current.IsCameraAvailable;
      }

      // Registers this object as the handler, so its RepairForeignKeys is used for model
      // foreign-key repair.
      ProcessXamarin.SetRepairXamModelFKHandler(this);

      // Installs the cleanup run at logout: device page reset to 0, version bridge reset, push
      // unregistration with errors swallowed, then managers ended and persistent and cached
      // preferences cleared, in that order. The bool argument is ignored.
      LogoutEvents.SetVersionedLogout(
        async (bool _) =>
        {
          await Injection.Resolve<IMobileAppDevice>().SetDevicePageForDevice(0);
          VersionBridge.Inst.Reset();
          await ODException.SwallowAnyException(async () => { await Injection.Resolve<IDeviceValidation>().UnregisterDeviceForPush(); });
          await ManagerAbs.EndAllManagers();
          await PersistentProperties.ClearAll();
          await PreferenceXamCache.Inst.ClearAll();
        }
      );

      string deviceName = Injection.Resolve<IDeviceInfo>().GetDeviceName();

      string uniqueIdOld = PreferenceXamCache.Inst.DeviceID;
      string uniqueIdCur = Injection.Resolve<IDeviceInfo>().GetUniqueIdentifier();
      // Debug builds always report the fixed identifier "DEBUG_ID".
      if (ODBuild.IsDebug())
      {
        uniqueIdCur = "DEBUG_ID";
      }

      // Preset to invalid so that, if IsDeviceValid throws, a non-BYOD session reaches the failure
      // page carrying the error and details captured below.
      ValidationResult = new ValidationResultX { IsDeviceValid = false };

      string error = "";
      string details = "";
      try
      {
        ValidationResult = await Injection.Resolve<IDeviceValidation>().IsDeviceValid(deviceName, uniqueIdCur, uniqueIdOld, PreferenceXamCache.Inst.ClinicNum, PersistentProperties.IsByodSession);
        // The current identifier is stored only after a successful call; on an exception the old
        // DeviceID stays for the next attempt.
        PreferenceXamCache.Inst.DeviceID = uniqueIdCur;
      }
      catch (Exception e)
      {
        error = "Could not connect to database. Make sure that your eConnector is running.";
        details = e.Message;

        // A BYOD session stops here after alerting and logging out; any other session carries the
        // error text on to the failure page.
        if (PersistentProperties.IsByodSession)
        {
          await DisplayAlert("Error", "Unable to connect to your practice. Please try again.", "Ok");
          await LogoutEvents.Logout(this, false, "");
          await HideLoadingPage();
          return;
        }
      }

      // Push registration failures are swallowed so they never block validation.
      await ODException.SwallowAnyException(new Func<Task>(async () =>
      {
        await Injection.Resolve<IDeviceValidation>().RegisterDeviceForPush();
      }));

      // The literal token "demo123" skips the two-factor request and takes the non-BYOD branch.
      if (PersistentProperties.IsByodSession && PersistentProperties.GetByodToken() != "demo123")
      {
        Tuple<long, string> result = null;
        string errorMessage = "";
        await ConnectionManager.Inst.RunWebMethod(
          async () =>
          {
            result = await Injection.Resolve<ICheckinStart>().SendByod2FactorAuth(PersistentProperties.GetByodToken());
          },
          async (System.Net.WebException webEx) =>
          {
            errorMessage = "A connection issue occurred. Please try again.";
          },
          async (XamException xamEx) =>
          {
            errorMessage = xamEx.Message;
          },
          async (Exception ex) =>
          {
            errorMessage = "An unknown error occured. Please contact your office.";
          },
          true
        );
        // Any of the three handlers sets errorMessage. A non-empty message means alert, log out
        // and stop, so result is only read when no error was recorded.
        if (!string.IsNullOrEmpty(errorMessage))
        {
          await DisplayAlert("Error", errorMessage, "Ok");
          await LogoutEvents.Logout(this, false, "");
          await HideLoadingPage();
          return;
        }
        NavigationManager.Inst.SetDetailPage(new ByodValidationPage(result.Item1, result.Item2, ValidationResult.MobileAppDeviceNum));
        //A BYOD session stops at its code page (as the other copies do): the home page would replace it.
        await HideLoadingPage();
        return;
      }
      else
      {
        // An invalid device replaces the main page with the failure page, whose Help and Details
        // come from the catch block above.
        if (!ValidationResult.IsDeviceValid)
        {
          ValidationFailedPage page = new ValidationFailedPage();
          page.GetViewModel<ValidationFailedVM>().Help = error;
          page.GetViewModel<ValidationFailedVM>().Details = details;

          NavigationManager.Inst.MainPage = page;
        }
        else
        {
          try
          {
            // Only a XamException is caught here; it shows the failure page and returns before
            // push and app initialization, while any other exception propagates.
            await SoftResetApplication();
          }
          catch (XamException xam)
          {
            ValidationFailedPage page = new ValidationFailedPage();
            page.GetViewModel<ValidationFailedVM>().Help = "Error";
            page.GetViewModel<ValidationFailedVM>().Details = xam.Message;

            NavigationManager.Inst.MainPage = page;
            return;
          }
        }

        await PushProcessor.Inst.Init();
      }

      // PersistentProperties.AppCur picks which home-page wiring InitializeApp installs.
      await InitializeApp(PersistentProperties.AppCur);
    }

    public async Task<bool> InitializeApp(AlvoNorTarget app)
    {
      if (app == AlvoNorTarget.eClipboard)
      {
        // In a BYOD session with an expired idle session, nothing happens. Otherwise CheckinPage
        // is shown, and if the session expired, sensitive preferences are refreshed with 0 and a
        // warning toast is shown.
        NavigationManager.Inst.GoToHomePage = (isIdleSessionExpired) =>
        {
          if (PersistentProperties.IsByodSession & isIdleSessionExpired)
          {
          }
          else
          {
            NavigationManager.Inst.SetDetailPage(new CheckinPage());
            if (isIdleSessionExpired)
            {
              PreferenceXamCache.Inst.RefreshAppSensitivePrefs(0L);
              Injection.Resolve<IToast>().ShowToastWarning("Session Expired.", ToastLength.Long);
            }
          }
        };

        NavigationManager.Inst.GoToHomePage(false);
        await HideLoadingPage();
      }
      else if (app == AlvoNorTarget.eClipboardClinical)
      {
        // The clinician must pass the patient-search clinical login. On success a loading page
        // wraps the switch, and the clinician home page is set only when the session did not
        // expire. On failure the user is logged out.
        NavigationManager.Inst.GoToHomePage = async (isIdleSessionExpired) =>
        {
          if (await Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.PatientSearch))
          {
            ViewModelBase vm = NavigationManager.Inst.GetTopViewModel();
            await ShowLoadingPage("Loading...");
            if (!isIdleSessionExpired)
            {
              NavigationManager.Inst.SetDetailPage(new ClinicianHomePage(new ClinicianHomeVM()));
            }
            await HideLoadingPage();
          }
          else
          {
            await LogoutEvents.Logout(this, false, "");
          }
        };
        NavigationManager.Inst.CanNavigate = CanNavigate;
        NavigationManager.Inst.TrySetupClinicalDisplay = Injection.Resolve<IViewManager>().TrySetupClinicalPatientDisplay;

        // Here the loading page is hidden before navigating home, while the eClipboard branch
        // hides it after.
        await HideLoadingPage();
        NavigationManager.Inst.GoToHomePage(false);
      }

      // Returns true for every target, including ones matching neither branch.
      return true;
    }

    /// <summary>
    /// Acts only on a CheckinX with appointments. Each appointment's clinic, hygienist, operatory
    /// and provider are looked up by their numbers, and a null collection yields null. For example,
    /// with two appointments where only the second finds its clinic, the result is true, because
    /// success is true once any appointment gets at least one link.
    /// </summary>
    public bool RepairForeignKeys(object objCur, bool flag = false)
    {
      bool success = false;
      CheckinX modelAsCheckin = objCur as CheckinX;
      if (modelAsCheckin != null && !modelAsCheckin.Appointments.IsNullOrEmpty())
      {
        foreach (AppointmentX apptX in modelAsCheckin.Appointments)
        {
          apptX.Clinic = modelAsCheckin.Clinics?.FirstOrDefault(x => x.ClinicNum == apptX.ClinicNum);
          apptX.Hygienist = modelAsCheckin.Providers?.FirstOrDefault(x => x.ProvNum == apptX.HygNum);
          apptX.Operatory = modelAsCheckin.Ops?.FirstOrDefault(x => x.OperatoryNum == apptX.OperatoryNum);
          apptX.Provider = modelAsCheckin.Providers?.FirstOrDefault(x => x.ProvNum == apptX.ProvNum);

          success |= apptX.Clinic != null || apptX.Hygienist != null || apptX.Operatory != null || apptX.Provider != null;
        }
      }
      return success;
    }

    /// <summary>
    /// The cache manager is initialized before the signal processor. CheckinVM is reinitialized
    /// only if one can be resolved.
    /// </summary>
    public static async Task SoftResetApplication()
    {
      await CacheManagerAbs<eClipCacheManager>.Inst.Init();
      await SignalProcessorAbs<eClipSignalProcessor, eClipCacheManager>.Inst.Init();

      Injection.ResolveVM<CheckinVM>()?.Reinitialize();
    }

    /// <summary>
    /// Allows navigation unless all of these hold: the app is eClipboard, the page is not a
    /// LoginPopupView, IViewManager is registered, and the binding context's type carries a XamPage
    /// attribute marked clinical. Such pages are refused in BYOD and otherwise need a clinical
    /// login. A null page or binding context is allowed.
    /// </summary>
    public Task<bool> CanNavigate(Page page)
    {
      object bindingContext = page?.BindingContext;
      if (bindingContext == null)
      {
        return Task.FromResult(true);
      }
      XamPageAttribute typeXamPage = (XamPageAttribute)Attribute.GetCustomAttribute(bindingContext.GetType(), typeof(XamPageAttribute));
      if (PersistentProperties.AppCur != AlvoNorTarget.eClipboard || page is LoginPopupView || !Injection.IsRegistered<IViewManager>() || typeXamPage == null || !typeXamPage.IsClinical)
      {
        return Task.FromResult(true);
      }
      else if (PersistentProperties.IsByodSession)
      {
        return Task.FromResult(false);
      }

      return Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.PatientSearch);
    }
    #endregion
  }
}
