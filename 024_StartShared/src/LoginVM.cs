/*
 * Runs the sign-in screen. It checks the typed user name and password, builds an HqLoginRequestX
 * and sends it to the web service. It then picks an Initialize_ method based on the major version
 * the server reports, saves the result and shows the returned page as the main page. A stored
 * token or a BYOD token can start an automatic login that skips field validation. After a
 * successful login, a timer re-validates the request and compares eConnector versions; on a
 * mismatch it logs out and logs in again. Every failure path clears persisted login data and
 * unregisters push.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using CodeBase;
using RenneRen;
using PritaVia.Base;
using System;
using Version = System.Version;
using System.IO;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Staff;


namespace Start.Shared
{
  public partial class LoginVM : ViewModelBase
  {
    #region Constants

    /// <summary>
    /// Used only in debug builds: it is the threshold for Initialize_Head and the default demo
    /// password filled in by OnPagePushed.
    /// </summary>
    public const string HeadVersionStr = "23.1";
    /// <summary>
    /// Threshold for Initialize_22_4. A release demo login whose password does not parse as a
    /// version sends this value as the password instead.
    /// </summary>
    public const string BetaVersionStr = "22.4";

    #endregion Constants

    #region Methods - Properties

    #region Methods - Properties - Public

    #region Methods - Properties - Public - Data

    /// <summary>
    /// The value is paired with the not-empty rule added in the constructor. The getter yields ""
    /// when unset, and the setter recreates the holder if it is null.
    /// </summary>
    private ValidatableString _userName = new ValidatableString();
    public string UserName
    {
      get { return _userName?.Value ?? ""; }
      set
      {
        _userName = _userName ?? new ValidatableString();
        _userName.Value = value;
        RaisePropertyChanged(() => UserName);
      }
    }

    private ValidatableString _password = new ValidatableString();
    public string Password
    {
      get { return _password?.Value ?? ""; }
      set
      {
        _password = _password ?? new ValidatableString();
        _password.Value = value;
        RaisePropertyChanged(() => Password);
      }
    }

    public bool IsDemoMode
    {
      // Case-insensitive match on exactly "demo" or "demobyod". The debug user "DemoBYODToken" is
      // therefore not demo mode.
      get { return UserName?.ToLower() == "demo" || UserName?.ToLower() == "demobyod"; }
    }

    public string DemoVersionStr
    {
      get
      {
        if(!IsDemoMode)
          return "";
        // In demo mode the password carries a version. "23.1" yields "23.1", while "23" or "abc"
        // fail Version.TryParse and yield "".
        return Version.TryParse(Password, out Version version) ? version.ToString() : "";
      }
    }

    public override string Header
    {
      get { return "Signup Portal Login"; }
    }

    /// <summary>
    /// Maps the stored target chosen in the constructor. TryLogin reads this inside its connect
    /// block, so an unsupported target reaches the user as the connection error message.
    /// </summary>
    public ApplicationTarget AppTargetSelectedItem
    {
      get
      {
        switch(PersistentProperties.AppCur)
        {
          case AlvoNorTarget.ODhq: return ApplicationTarget.ODhq;
          case AlvoNorTarget.ODFullPatient: return ApplicationTarget.ODFullPatient;
          case AlvoNorTarget.ODMobile: return ApplicationTarget.ODMobile;
          default: throw new Exception("Unsupported AppTargetSelected: " + PersistentProperties.AppCur.ToString());
        }
      }
    }

    /// <summary>
    /// Replaced by OnPagePushed or TryByodLogin before an automatic login. TryLogin writes it back
    /// only after a login succeeds.
    /// </summary>
    public HqLoginRequestX HqRequest { get; private set; } = new HqLoginRequestX();

    /// <summary>
    /// Holds the last successful result; SaveToStorage(this) copies it into persistent properties.
    /// </summary>
    public HqLoginResultX HqResult { get; private set; } = new HqLoginResultX();
    #endregion Data

    public LoginVM(AlvoNorTarget appTarget)
    {
      // Must be set first, because AppTargetSelectedItem reads AppCur on every login request.
      PersistentProperties.AppCur = appTarget;
      _userName.Validations.Add(new IsNotNullOrEmptyRule("User Name is required"));
      _password.Validations.Add(new IsNotNullOrEmptyRule("Password is required"));
    }

    #region Methods - Properties - Public - Events, Headers

    /// <summary>
    /// Runs at the start of every TryLogin, so the demo flag reflects the user name at that moment.
    /// It is skipped under unit testing so tests keep their own registrations.
    /// </summary>
    private void InjectionInitHelper(Injection.IInjectionRegistration registrar)
    {
      if(Injection.IsUnitTesting)
        return;
      Injection.Init(registrar, IsDemoMode);
    }
    
    public IAsyncCommand ForgotUserCommand =>
      SetCommandReentranceBlockAsync(() => ForgotUserCommand, async () =>
      {
        ForgotUserNameVM viewModel = new ForgotUserNameVM();
        // The modal push is awaited before the status is read, so the recovered name is copied
        // back only after that page's flow has set it.
        await NavigationManager.Inst.PushModalAsync(new ForgotUserNamePage(viewModel), true);
        if(viewModel.CurRecoveryStatus == UserNameRecoveryStatus.Recovered)
        {
          UserName = viewModel.UserNameRecovered;
        }
      });
    
    public IAsyncCommand ForgotPasswordCommand =>
      SetCommandReentranceBlockAsync(() => ForgotPasswordCommand, async () =>
      {
        // Seeds the reset page with the current name. On a successful reset, both the new password
        // and the confirmed user name come back into the login fields.
        ForgotPasswordVM viewModel = new ForgotPasswordVM(UserName);
        await NavigationManager.Inst.PushModalAsync(new ForgotPasswordPage(viewModel), true);
        if (viewModel.CurRecoveryStatus == PasswordRecoveryStatus.Reset)
        {
          Password = viewModel.Password1;
          UserName = viewModel.UserName;
        }
      });

    public IAsyncCommand LoginCommand => SetCommandReentranceBlockAsync(() => LoginCommand, LoginButtonLogic);

    private async Task LoginButtonLogic()
    {
      await TryLogin(false);
    }

    public async Task Logout()
    {
      // A null argument deletes the cached database files and clears every persistent property, so
      // no stored token survives for the next auto login.
      await SaveToStorage(null);
      VersionCheckingManager.Inst.StopTimer();
      Injection.ClearVMs();
      CacheManagerAbs<eClipCacheManager>.Inst.Unregister();
      CacheManagerAbs<ODMCacheManager>.Inst.Unregister();
    }
    public IAsyncCommand ContactUsCommand =>
      SetCommandReentranceBlockAsync(() => ContactUsCommand, async () => 
        {
          await NavigationManager.Inst.PushModalAsync(new ContactUsPage());
        }
      );

    #endregion Events, Headers

    #region Methods - Properties - Public - Commands

    public IAsyncCommand SetDebugCredsCommand =>
      SetCommand(() => SetDebugCredsCommand, () =>
      {
        // Has no effect outside debug builds.
        if (ODBuild.IsDebug())
        {
          UserName = "User";
          Password = "Password1";
        }
      });

    public IAsyncCommand SetDebugBYODCredsCommand =>
      SetCommand(() => SetDebugBYODCredsCommand, () =>
      {
        if (ODBuild.IsDebug())
        {
          UserName = "DemoBYODToken";
          Password = "Password1";
        }
      });
    
    #endregion Commands
    
    #endregion Methods - Public

    public override async Task OnPagePushed()
    {
      // The request carries a token only if one was persisted by an earlier successful login;
      // otherwise no automatic login happens here.
      HqRequest = CreateLoginRequestFromMemory();
      if (!string.IsNullOrEmpty(HqRequest.Token))
      {
        await TryLogin(true);
      }

      Help = "Want a tour without connecting to a database?" + Environment.NewLine +
          "Enter User Name: demo." + Environment.NewLine + Environment.NewLine +
          "If you're a patient trying to use eClipboard on a personal device, please close the app and click the link you received.";
      // Debug builds prefill demo credentials. With the default password "23.1", a server
      // reporting 23.1 or later takes the Initialize_Head branch.
      if(ODBuild.IsDebug())
      {
        if(String.IsNullOrEmpty(UserName))
        {
          UserName = "demo";
        }

        if(String.IsNullOrEmpty(Password))
        {
          Password = HeadVersionStr;
        }
      }
    }

    public async Task<bool> TryByodLogin(string byodToken)
    {
      // An empty token returns false without contacting the server. Any non-empty token returns
      // true whatever the login outcome, because errors are reported through Errors.
      if (string.IsNullOrEmpty(byodToken))
      {
        if(ODBuild.IsDebug())
        {
          Injection.Resolve<IToast>().ShowToastSuccess("BYOD token not set");
        }
        return false;
      }
      // Only the BYOD token is set; TryLogin adds target, platform and app version before sending.
      HqRequest = new HqLoginRequestX{ByodToken = byodToken};
      await TryLogin(true);
      return true;
    }
    #endregion Methods - Properties

    #region Methods - Logic

    #region Methods - Logic - Public

    private HqLoginRequestX CreateLoginRequestFromMemory()
    {
      HqLoginRequestX hqRequest = new HqLoginRequestX();
      long regKeyNum = PersistentProperties.RegKeyNum;
      string token = PersistentProperties.LoginToken;
      // Both a nonzero key and a non-empty token are required. Otherwise an empty request comes
      // back, and its empty Token stops OnPagePushed from logging in.
      if (regKeyNum != 0 && !string.IsNullOrEmpty(token))
      {
        hqRequest.RegKeyNum = regKeyNum;
        hqRequest.Token = token;
        hqRequest.ClinicNum = PersistentProperties.ClinicNumLogin;
      }
      return hqRequest;
    }

    #endregion Methods - Public

    #region Methods - Private

    private ApplicationPlatform GetApplicationPlatform()
    {
      // Any platform other than iOS or Android, UWP included, maps to Unknown.
      switch(Device.RuntimePlatform)
      {
        case "iOS":
          return ApplicationPlatform.iOS;
        case "Android":
          return ApplicationPlatform.Android;
        case "UWP":
        default:
          return ApplicationPlatform.Unknown;
      }
    }

    /// <summary>
    /// With doAuto set, field validation is skipped and HqRequest is sent as it stands; otherwise a
    /// fresh request is built from the typed fields.
    /// </summary>
    private async Task TryLogin(bool doAuto)
    {
      HqLoginRequestX hqRequest = null;
      HqLoginResultX hqResult = null;

      // Installed as the timer callback only after a successful login. It captures the request and
      // result variables of this call and resends that same request.
      async void tryAgain()
      {
        try
        {
          hqResult = await Injection.Resolve<IWebServiceMainHq>().PritaViaValidateLogin(hqRequest);
        }
        catch (Exception)
        {
          // The login server could not be reached; check again when the timer next runs out.
          VersionCheckingManager.Inst.StartTimer();
          return;
        }
        Version eConnectorVersion = await DatabaseAbs.Inst.GetEConnectorVersion();
        Version hqEConnectorVersion = hqResult.EConnectorVersion;
        if (hqEConnectorVersion != null && hqEConnectorVersion.Major == eConnectorVersion.Major && hqEConnectorVersion.Minor == eConnectorVersion.Minor &&
          hqEConnectorVersion.Build == eConnectorVersion.Build)
        {
          VersionCheckingManager.Inst.StartTimer();
          return;
        }
        // On a version mismatch, or no version (the server rejected the token), the session is torn
        // down and an automatic login is run. TryLogin(true) then sends HqRequest, which a
        // successful login left as the request it used.
        await Logout();
        await TryLogin(true);
      }

      InjectionInitHelper(new InjectionWebStart());
      // Errors is emptied at once so old messages disappear. New messages collect in the local
      // list until the finally block.
      Errors = new List<string>();
      List<string> errors = new List<string>();
      try
      {
        try
        {
          hqRequest = HqRequest;
          if (!doAuto)
          {
            // Old rule messages are cleared before validating so they do not pile up across
            // attempts.
            _userName.Errors.Clear();
            _password.Errors.Clear();
            // Throwing jumps to the outer catch, so the message "UserName invalid" joins the
            // rule's own message in Errors.
            if (!_userName.Validate())
              throw new Exception("UserName invalid");

            var byodToken = "";
            if (IsDemoMode)
            {
              // In release builds an unparsable demo password is replaced by BetaVersionStr; debug
              // builds stop with an error instead.
              if (string.IsNullOrEmpty(DemoVersionStr))
              {
                if(ODBuild.IsDebug())
                  throw new Exception("Password field must parse to a version in demo mode. Try Password: " + HeadVersionStr);
                Password = BetaVersionStr;
              }
              // "demobyod" sends a fixed BYOD token, while plain "demo" sends an empty one.
              byodToken = (UserName?.ToLower() == "demobyod") ? "demo123" : "";
            }
            else
            {
              if (!_password.Validate())
                throw new Exception("Password invalid");
            }
            // A manual login builds a new request and drops any stored token or BYOD token held in
            // HqRequest.
            hqRequest = new HqLoginRequestX
            {
              Username = UserName,
              Password = Password,
              //Demo mode
              ByodToken = byodToken
            };
          }
          await ShowLoadingPage("Loading...");
          try
          {
            // These fields are filled on every attempt, automatic ones included, since stored and
            // BYOD requests lack them.
            hqRequest.AppTarget = AppTargetSelectedItem;
            hqRequest.ApplicationPlatform = GetApplicationPlatform();
            hqRequest.AppVersion = Injection.Resolve<IDeviceInfo>().GetVersion();
            hqResult = await Injection.Resolve<IWebServiceMainHq>().PritaViaValidateLogin(hqRequest);
          }
          catch (Exception)
          {
            // Any failure in this block, including an unsupported target, is reported as this
            // single message.
            throw new Exception("Could not connect to login server. Check your Internet connection.");
          }

          // A rejected login clears persisted data and unregisters push. Failures from the push
          // call are swallowed so the server's error text is still shown.
          if (!hqResult.IsValid)
          {
            errors.Add(hqResult.ErrorText);
            await SaveToStorage(null);
            await ODException.SwallowAnyException(async () => await Injection.Resolve<IPushRegistration>().UnregisterDeviceForPush());
          }
          else
          {
            Page loginVM = null;
            // Thresholds are checked newest first, and the first one at or below the server
            // version wins. For example, 22.3.5 passes 22.3 and runs Initialize_22_3. In release
            // builds 23.1 falls to the 22.4 branch, and anything below 19.2 throws.
            if (ODBuild.IsDebug() && hqResult.ODMajorVersion >= new Version(HeadVersionStr))
            {
              loginVM = await Initialize_Head(hqResult);
            }
            else if (hqResult.ODMajorVersion >= new Version(BetaVersionStr))
            {
              loginVM = await Initialize_22_4(hqResult);
            }
            else if (hqResult.ODMajorVersion >= new Version("22.3"))
            {
              loginVM = await Initialize_22_3(hqResult);
            }
            else if (hqResult.ODMajorVersion >= new Version("22.2"))
            {
              loginVM = await Initialize_22_2(hqResult);
            }
            else if (hqResult.ODMajorVersion >= new Version("22.1"))
            {
              loginVM = await Initialize_22_1(hqResult);
            }
            else if (hqResult.ODMajorVersion >= new Version("21.4"))
            {
              loginVM = await Initialize_21_4(hqResult);
            }
            else if (hqResult.ODMajorVersion >= new Version("21.3"))
            {
              loginVM = await Initialize_21_3(hqResult);
            }
            else if (hqResult.ODMajorVersion >= new Version("21.2"))
            {
              loginVM = await Initialize_21_2(hqResult);
            }
            else if (hqResult.ODMajorVersion >= new Version("21.1"))
            {
              loginVM = await Initialize_21_1(hqResult);
            }
            else if (hqResult.ODMajorVersion >= new Version("20.5"))
            {
              loginVM = await Initialize_20_5(hqResult);
            }
            else if (hqResult.ODMajorVersion >= new Version("20.4"))
            {
              loginVM = await Initialize_20_4(hqResult);
            }
            else if (hqResult.ODMajorVersion >= new Version("20.3"))
            {
              loginVM = await Initialize_20_3(hqResult);
            }
            else if (hqResult.ODMajorVersion >= new Version("20.2"))
            {
              loginVM = await Initialize_20_2(hqResult);
            }
            else if (hqResult.ODMajorVersion >= new Version("20.1"))
            {
              loginVM = await Initialize_20_1(hqResult);
            }
            else if (hqResult.ODMajorVersion >= new Version("19.4"))
            {
              loginVM = await Initialize_19_4(hqResult);
            }
            else if (hqResult.ODMajorVersion >= new Version("19.3"))
            {
              loginVM = await Initialize_19_3(hqResult);
            }
            else if (hqResult.ODMajorVersion >= new Version("19.2"))
            {
              loginVM = await Initialize_19_2(hqResult);
            }
            else
            {
              throw new Exception($"Unsupported OD Version: {hqResult.ODMajorVersion} for {PersistentProperties.AppCur}");
            }

            // The request and result are stored only after initialization succeeded, so
            // SaveToStorage persists a working session.
            HqRequest = hqRequest;
            HqResult = hqResult;
            await SaveToStorage(this);
            await HideLoadingPage();
            NavigationManager.Inst.MainPage = loginVM;

            //Start automatic timer to check for update
            VersionCheckingManager.Inst.OnTimerExpired = tryAgain;
            VersionCheckingManager.Inst.StartTimer();
          }
        }
        catch (Exception e)
        {
          // Any exception from validation, connection, initialization or storage ends here. The
          // stored login is wiped, so the next start will not auto login.
          errors.Add(e.Message);
          await SaveToStorage(null);
          await ODException.SwallowAnyException(async () => await Injection.Resolve<IPushRegistration>().UnregisterDeviceForPush());
        }
      }
      finally
      {
        // Runs on every path. Field rule messages come first, then the collected messages, and the
        // loading page is hidden even if the success path already hid it.
        Errors = _userName.Errors.Concat(_password.Errors).Concat(errors).ToList();
        RaisePropertyChanged(() => Errors);
        await HideLoadingPage();
      }
    }

    /// <summary>
    /// Null means clear everything; otherwise the instance's HqResult is copied into persistent
    /// properties.
    /// </summary>
    private static async Task SaveToStorage(LoginVM loginVM)
    {
      if (loginVM == null)
      {
        var dict = PersistentProperties.DictDbFilename ?? new Dictionary<string, string>();
        foreach (var database in dict)
        {
          // Each file delete swallows its own failure, so one missing file does not stop the
          // others or skip ClearAll.
          ODException.SwallowAnyException(() =>
          {
            File.Delete(Path.Combine(StorageManager.InternalDirectory, database.Value));
          });
        }
        await PersistentProperties.ClearAll();
        return;
      }

      // RegKeyNum, ClinicNumLogin and LoginToken are the values CreateLoginRequestFromMemory reads
      // back for the next automatic login.
      PersistentProperties.RegKeyNum = loginVM.HqResult.RegKeyNum;
      PersistentProperties.ClinicNumLogin = loginVM.HqResult.ClinicNum;
      PersistentProperties.EConnectorVersion = loginVM.HqResult.EConnectorVersion;
      PersistentProperties.WebServiceMainURL = loginVM.HqResult.EndpointURL;
      PersistentProperties.PushHubKey = loginVM.HqResult.PushHubKey;
      PersistentProperties.PushHubName = loginVM.HqResult.PushHubName;
      PersistentProperties.PushHubUrl = loginVM.HqResult.PushHubUrl;
      PersistentProperties.PushHubConnectionString = loginVM.HqResult.ConnectionString;
      PersistentProperties.LoginToken = loginVM.HqResult.Token;
      PersistentProperties.ByodToken = loginVM.HqResult.ByodToken;
      PersistentProperties.RequestKey = loginVM.HqResult.RequestKey;
      PersistentProperties.HasEClipboardClinicalAccess = loginVM.HqResult.EClipboardClinicalEnabled;
      PersistentProperties.ListAvailableClinicNums = loginVM.HqResult.ListClinicsSignedUp;
    }
    #endregion Methods - Private
    #endregion Methods - Logic
  }
} // end namespace
