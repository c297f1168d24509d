/*
 * Runs the staff login screen. It checks a username and password, a four-digit pin, or the
 * device's biometric check, and turns a nonzero user identifier into a logged-in session. The
 * constructor fills fields from cached preferences and switches to reauthentication mode when a
 * cached user exists. LoginCommand tries one method, in the order pin, then biometrics, then
 * password. On success it saves credentials, reloads caches through SoftResetApplication, hooks
 * app foreground and background events, shows the tabbed master page and starts the push, signal
 * and connection processors. It also registers a logout callback that undoes those steps.
 * SwitchClinics reuses SoftResetApplication between stopping and restarting the processors.
 */
using CodeBase;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class MWLoginVM : ViewModelBase
    {
        public override string Header { get; } = "MeldaRel Login";

        /// <summary>
        /// LoginCommand refuses pin login once the stored failed-attempt count reaches this value;
        /// in this file only a correct pin resets that count.
        /// </summary>
        public static int MaxPinAttempts { get; } = 10;

        /// <summary>
        /// Backed by a ValidatableString so ValidateUI can run the required-field rule on the same
        /// value the view binds to.
        /// </summary>
        public string UserName
        {
            get => _userName.Value;
            set
            {
                _userName.Value = value;
                RaisePropertyChanged(() => UserName);
            }
        }

        public string Password
        {
            get => _password.Value;
            set
            {
                _password.Value = value;
                RaisePropertyChanged(() => Password);
            }
        }

        public string Pin
        {
            get => _pin.Value;
            set
            {
                _pin.Value = value;
                RaisePropertyChanged(() => Pin);
            }
        }

        public bool IsReauthentication
        {
            get => GetBindableProperty(() => IsReauthentication, false);
            set => SetBindableProperty(() => IsReauthentication, value);
        }

        /// <summary>
        /// Resolves the biometric service on every read, so the label follows whatever description
        /// that service returns, in upper case.
        /// </summary>
        public string UnlockBioAuthText => "UNLOCK WITH " + Injection.Resolve<IBioAuthentication>().GetBioAuthDescription().ToUpper();

        /// <summary>
        /// DoesUserHaveAltFormOfAuth is computed from this flag and is the property named in the
        /// attribute.
        /// </summary>
        [ODBindableProperty(new[] { nameof(DoesUserHaveAltFormOfAuth) })]
        public bool DoesUserHavePin
        {
            get => GetBindableProperty(() => DoesUserHavePin, false);
            set => SetBindableProperty(() => DoesUserHavePin, value);
        }

        [ODBindableProperty(new[] { nameof(DoesUserHaveAltFormOfAuth) })]
        public bool DoesUserHaveBioAuth
        {
            get => GetBindableProperty(() => DoesUserHaveBioAuth, false);
            set => SetBindableProperty(() => DoesUserHaveBioAuth, value);
        }

        /// <summary>
        /// When false, ValidateUI demands a password and LoginCommand takes the username/password
        /// path.
        /// </summary>
        public bool DoesUserHaveAltFormOfAuth => DoesUserHavePin || DoesUserHaveBioAuth;

        private ValidatableString _userName = new ValidatableString();
        private ValidatableString _password = new ValidatableString();
        private ValidatableString _pin = new ValidatableString();

        /// <summary>
        /// Debug defaults are set first, so a cached user found below overrides the debug username.
        /// </summary>
        public MWLoginVM(bool isReauthentication = false)
        {
            if (ODBuild.IsDebug())
            {
                UserName = Injection.UseDemoServices ? "doctordemo" : "Admin";
                Password = "Password1";
            }

            IsReauthentication = isReauthentication;

            _userName.Validations.Add(new IsNotNullOrEmptyRule("UserName is required"));
            _password.Validations.Add(new IsNotNullOrEmptyRule("Password is required"));
            _pin.Validations.Add(new IsNotNullOrEmptyRule("Pin is required"));

            var curUsername = PreferenceXamCache.Inst.CurUserName;
            var curUserNum = PreferenceXamCache.Inst.CurUserNum;
            // Both values are needed to count as a returning user. A cached name with user number
            // 0 is treated as a fresh login, keeps the passed reauthentication flag and gets no
            // pin or biometric option.
            if (!string.IsNullOrEmpty(curUsername) && curUserNum != 0)
            {
                UserName = curUsername;
                IsReauthentication = true;
                DoesUserHavePin = PreferenceXamCache.Inst.IsPinEnabled;
                DoesUserHaveBioAuth = PreferenceXamCache.Inst.IsBioAuthEnabled;
            }

            // Help text is loaded only for a first-time login, not when reauthenticating.
            if (!IsReauthentication)
            {
                Help = Injection.Resolve<IMWLogin>().GetHelpText();
            }
        }

        /// <summary>
        /// Starts the biometric prompt as soon as the page appears, so a biometric user need not
        /// tap login.
        /// </summary>
        public override async Task OnPagePushed()
        {
            if (DoesUserHaveBioAuth)
            {
                await LoginCommand.ExecuteAsync();
            }
        }

        public IAsyncCommand LoginCommand =>
            SetCommandReentranceBlockAsync(() => LoginCommand, async () =>
            {
                if (!ValidateUI())
                {
                    return;
                }

                try
                {
                    // Zero means failure. Every failed path below leaves it at 0, and the check
                    // after the inner try turns that into an error message.
                    long userIdentifier = 0;
                    var error = "Invalid username or password.";
                    try
                    {
                        if (DoesUserHavePin)
                        {
                            // The limit is checked before comparing. After 10 wrong pins the count
                            // is 10, and the next try throws without comparing; the message is
                            // shown by the XamException catch below.
                            if (PreferenceXamCache.Inst.PinFailedAttempts >= MaxPinAttempts)
                            {
                                throw new XamException("Max pin attempts reached. Please login with your password and reset your pin in settings.");
                            }

                            await ShowLoadingPage("Validating pin...");
                            // On a match, the cached user number becomes the identifier, because
                            // pin login never contacts the server.
                            if (EncryptionUtils.IsInputMatch(Pin, PreferenceXamCache.Inst.Pin))
                            {
                                PreferenceXamCache.Inst.PinFailedAttempts = 0;
                                userIdentifier = PreferenceXamCache.Inst.CurUserNum;
                            }
                            else
                            {
                                PreferenceXamCache.Inst.PinFailedAttempts++;
                                error = "Invalid pin.";
                            }
                        }
                        else if (DoesUserHaveBioAuth)
                        {
                            // Item1 is the success flag and Item2 is the message shown on failure.
                            var bioAuthResult = await Injection.Resolve<IBioAuthentication>().TryValidateWithBioAuth(true);
                            if (bioAuthResult.Item1)
                            {
                                userIdentifier = PreferenceXamCache.Inst.CurUserNum;
                                await ShowLoadingPage("Loading...");
                            }
                            else
                            {
                                error = bioAuthResult.Item2;
                            }
                        }
                        else
                        {
                            // Only this path sends UserName and Password to IMWLogin. A network
                            // failure there ends in the WebException catch below.
                            await ShowLoadingPage("Validating credentials...");
                            userIdentifier = await Injection.Resolve<IMWLogin>().GetUserIdentifier(UserName, Password);
                        }
                    }
                    catch (XamException ex) { error = ex.Message; }
                    catch (WebException) { error = "A connection error occurred. Please check your Internet connection and try again."; }
                    catch (Exception ex)
                    {
                        // Unexpected errors are reported but not rethrown; the user sees a generic
                        // message and userIdentifier stays 0.
                        ODException.SubmitUnhandledException(ex, false);
                        error = "An unknown error occured while validating your credentials. Please try again.";
                    }

                    if (userIdentifier == 0)
                    {
                        SetError(error);
                        return;
                    }

                    // If login was shown as a modal over an existing session, closing the modal
                    // returns to that session without saving credentials or restarting anything.
                    if (NavigationManager.Inst.GetModalStack()?.Count > 0)
                    {
                        await NavigationManager.Inst.PopModalAsync();
                        return;
                    }

                    // Credentials are saved before the soft reset. If the reset throws because the
                    // user lacks access to the clinic, the error is shown and none of the session
                    // setup below runs.
                    Injection.Resolve<IMWLogin>().SaveCredentials(UserName, userIdentifier);
                    try
                    {
                        await SoftResetApplication();
                    }
                    catch (XamException e)
                    {
                        SetError(e.Message);
                        return;
                    };

                    Injection.Resolve<IMWLogin>().RegisterForReauthentication();
                    await ODException.SwallowAnyException(async () => await Injection.Resolve<IDeviceValidation>().RegisterDeviceForPush());
                    // These are static named methods so the logout callback can remove the same
                    // delegates with -=; a lambda could not be unsubscribed that way.
                    UIActions.OnEnteringForeground += UnpauseManagers;
                    UIActions.OnEnteringBackground += PauseManagers; //event handler removed when logging out

                    // The master page is set before the processors start.
                    NavigationManager.Inst.MainPage = new MWMasterPage();

                    await PushProcessor.Inst.Init();
                    await SignalProcessor.Inst.Init();
                    await ConnectionManager.Inst.Init();

                    // isVersionedLogoutOnly true clears only the mobile user preferences and shows
                    // a fresh login page. False clears all persistent properties and preferences.
                    // Either way the database is cleared except the PreferenceXam table, and push
                    // is unregistered.
                    LogoutEvents.SetVersionedLogout(async isVersionedLogoutOnly =>
                    {
                        Injection.Resolve<IMWLogin>().UnregisterForReauthentication();
                        UIActions.OnEnteringForeground -= UnpauseManagers;
                        UIActions.OnEnteringBackground -= PauseManagers;
                        await ManagerAbs.EndAllManagers();

                        //clear all tables except prefs. Note, we may want to clear certain tables (like patients query at least) since logging out is no longer a full process restart..but it requires more testing
                        await DatabaseAbs.Inst.ClearDatabase(typeof(PreferenceXam));
                        await ODException.SwallowAnyException(async () => await Injection.Resolve<IDeviceValidation>().UnregisterDeviceForPush());
                        if (isVersionedLogoutOnly)
                        {
                            await PreferenceXamCache.Inst.ClearODMobileUserPrefs();
                            NavigationManager.Inst.MainPage = new MWLoginPage(false);
                        }
                        else
                        {
                            await PersistentProperties.ClearAll();
                            await PreferenceXamCache.Inst.ClearAll();
                        }
                    });
                }
                catch (WebException e)
                {
                    // Handles network errors that escape the inner try, such as those from the
                    // processor Init calls. Debug builds also pass the raw exception message to
                    // SetError.
                    SetError("Unable to establish a connection. Please check your Internet connection and try again.");
                    if (ODBuild.IsDebug())
                    {
                        SetError(e.Message);
                    }
                }
                catch (Exception e)
                {
                    SetError("An unknown error occurred. Please try again.");
                    if (ODBuild.IsDebug())
                    {
                        SetError(e.Message + e.StackTrace);
                    }
                    ODException.SubmitUnhandledException(e, false);
                }
                finally
                {
                    // Runs on every exit from the try, including the early returns after a failed
                    // login, modal pop or failed reset, so the loading page never stays visible.
                    await HideLoadingPage();
                }
            });

        public IAsyncCommand LogoutCommand =>
            SetCommandReentranceBlockAsync(() => LogoutCommand, async () =>
            {
                // If no logout callback was registered, a simpler one is installed: it clears the
                // database and push registration, and on a full logout also clears persistent
                // properties and preferences.
                if (LogoutEvents.OnVersionedLogout == null) //this can be set on the run manager
                {
                    LogoutEvents.SetVersionedLogout(async isVersionedLogoutOnly =>
                    {
                        await DatabaseAbs.Inst.ClearDatabase();
                        await ODException.SwallowAnyException(async () => await Injection.Resolve<IDeviceValidation>().UnregisterDeviceForPush());
                        if (!isVersionedLogoutOnly)
                        {
                            await PersistentProperties.ClearAll();
                            await PreferenceXamCache.Inst.ClearAll();
                        }
                    });
                }

                await LogoutEvents.Logout(this);
            });

        /// <summary>
        /// Clearing both flags makes DoesUserHaveAltFormOfAuth false, so validation and
        /// LoginCommand fall back to username and password; old errors are cleared too.
        /// </summary>
        public IAsyncCommand UsePasswordCommand =>
            SetCommand(() => UsePasswordCommand, () =>
            {
                DoesUserHavePin = false;
                DoesUserHaveBioAuth = false;
                Errors = new List<string>();
            });

        public IAsyncCommand PinChangedCommand =>
            SetCommandReentranceBlockAsync(() => PinChangedCommand, async () =>
            {
                // Keeps at most four characters. Pasting "123456" becomes "1234", and the check
                // below then starts login at once.
                if (Pin.Length > 4)
                {
                    Pin = Pin.Substring(0, 4);
                }

                if (Pin.Length == 4)
                {
                    await LoginCommand.ExecuteAsync();
                }
            });

        /// <summary>
        /// Reloads caches and fails with an XamException naming the clinic abbreviation if the
        /// current ClinicNum is not in the user's allowed list. Only after that check passes is the
        /// SMS manager ended and then started again.
        /// </summary>
        public static async Task SoftResetApplication()
        {
            await CacheManager.Inst.Init();
            if (!CacheManager.Inst.MobileCacheX.ListAvailableClinicNums.Contains(PreferenceXamCache.Inst.ClinicNum))
            {
                throw new XamException("This user does not have permission to access this clinic (" + CacheManager.Inst.ClinicCache.GetOneByPK(PreferenceXamCache.Inst.ClinicNum).Abbr + "). If this problem persists, logout and try again.");
            }

            await SmsManager.Inst.End();
            await SmsManager.Inst.Init();
        }

        /// <summary>
        /// ClinicNum is set first so SoftResetApplication checks permission for the new clinic. If
        /// that check throws, the connection and signal processors stay stopped, the exception goes
        /// to the caller, and the finally block still hides the loading page.
        /// </summary>
        public static async Task SwitchClinics(long clinicNum, ViewModelBase vm)
        {
            PreferenceXamCache.Inst.ClinicNum = clinicNum;
            await vm.ShowLoadingPage("Switching clinic...");
            try
            {
                await ODException.SwallowAnyException(async () => await Injection.Resolve<IDeviceValidation>().UnregisterDeviceForPush());
                await ConnectionManager.Inst.End();
                await SignalProcessor.Inst.End();

                //clear all tables except prefs. Note, we may want to clear certain tables (like patients query at least) since logging out is no longer a full process restart..but it requires more testing
                //pretty confident we don't want to log them out because they may not have permission to access this new clinic anymoew
                await DatabaseAbs.Inst.ClearDatabase(typeof(PreferenceXam));
                // The database is cleared except the preferences table, then initialized again
                // before caches reload.
                await DatabaseAbs.Inst.Initialize();

                await SoftResetApplication();

                await SignalProcessor.Inst.Init();
                await ConnectionManager.Inst.Init();
                await ODException.SwallowAnyException(async () => await Injection.Resolve<IDeviceValidation>().RegisterDeviceForPush());
                NavigationManager.Inst.MainPage = new MWMasterPage();
                NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Menu);
            }
            finally
            {
                await vm.HideLoadingPage();
            }
        }

        /// <summary>
        /// Clears old errors, then stops at the first failing rule so only one message is shown.
        /// Username is always required; a pin only in pin mode; a password only when no pin or
        /// biometric option exists, so biometric mode needs neither.
        /// </summary>
        private bool ValidateUI()
        {
            Errors = new List<string>();

            _userName.Errors.Clear();
            _password.Errors.Clear();
            _pin.Errors.Clear();

            if (!_userName.Validate())
            {
                SetError("Username is required.");
                return false;
            }

            if (DoesUserHavePin)
            {
                if (!_pin.Validate())
                {
                    SetError("Pin is required.");
                    return false;
                }
            }
            else if (!DoesUserHaveAltFormOfAuth)
            {
                if (!_password.Validate())
                {
                    SetError("Password is required.");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// FireAndForget keeps the event handler from waiting for the managers to resume.
        /// </summary>
        private static void UnpauseManagers(object sender, EventArgs args)
        {
            TaskEx.FireAndForget(async () => await ManagerAbs.ResumeAllManagers());
        }

        private static void PauseManagers(object sender, EventArgs args)
        {
            TaskEx.FireAndForget(async () => await ManagerAbs.PauseAllManagers());
        }
    }
}
