using CodeBase;
using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.Managers.Common;
using RenneRen;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
	/// <summary>
	/// Allows user to login to OD and gain access to the OD Mobile suite of products. 
	/// </summary>
	[XamPage(14)]
	public class MWLoginVM : ViewModelBase
	{
		/// <inheritdoc/>
		public override string Header => "MeldaRel Login";

		/// <summary>
		/// The username that the user is trying to login with.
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

		/// <summary>
		/// The password that the user is trying to login with.
		/// </summary>
		public string Password
		{
			get => _password.Value;

			set
			{
				_password.Value = value;
				RaisePropertyChanged(() => Password);
			}
		}

		/// <summary>
		/// The pin that the user is trying to login with. Can be bound to a 4 char input.
		/// </summary>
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

		public string UnlockBioAuthText => "UNLOCK WITH " + Injection.Resolve<IBioAuthentication>().GetBioAuthDescription().ToUpper();

		[ODBindableProperty(nameof(DoesUserHaveAltFormOfAuth))]
		public bool DoesUserHavePin
		{
			get => GetBindableProperty(() => DoesUserHavePin, false);
			set => SetBindableProperty(() => DoesUserHavePin, value);
		}

		[ODBindableProperty(nameof(DoesUserHaveAltFormOfAuth))]
		public bool DoesUserHaveBioAuth
		{
			get => GetBindableProperty(() => DoesUserHaveBioAuth, false);
			set => SetBindableProperty(() => DoesUserHaveBioAuth, value);
		}

		public bool DoesUserHaveAltFormOfAuth => DoesUserHavePin || DoesUserHaveBioAuth;

		private ValidatableString _userName = new ValidatableString();
		private ValidatableString _password = new ValidatableString();
		private ValidatableString _pin = new ValidatableString();
		///<summary>The page shown once signed in: this flow's MWMasterPage, or the older mobile web's (with its caches) for its sign-in page.</summary>
		public Func<Task<Page>> NewMasterPage = () => Task.FromResult<Page>(new MWMasterPage());
		///<summary>The sign-in page that a switch of user (false) or the re-sign-in after a timed-out session (true) shows: this flow's MWLoginPage, or the older mobile web's.</summary>
		public Func<bool,Page> NewLoginPage = (isReauthentication) => new MWLoginPage(isReauthentication);
		///<summary>The NewMasterPage of the sign-in that opened the pages: a switch of clinic builds it anew.</summary>
		private static Func<Task<Page>> _newMasterPageSignedIn;
		///<summary>The NewLoginPage of the sign-in that opened the pages: the re-sign-in after a timed-out session builds it.</summary>
		public static Func<bool,Page> NewLoginPageSignedIn;
		/// <summary>
		/// Once PinFailedAttempts reaches this count, PIN login is refused until the user signs in
		/// with a password; a correct PIN resets the count to zero.
		/// </summary>
		public static int MaxPinAttempts { get; } = 10;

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
			string authDisplayName = PreferenceXamCache.Inst.CurUserName;
			long authMethodUserNum = PreferenceXamCache.Inst.CurUserNum;
			// A cached user name plus a non-zero user number means someone has logged in on this
			// device before, so the user name is prefilled and PIN or biometric login is offered
			// if enabled.
			if (!string.IsNullOrEmpty(authDisplayName) && authMethodUserNum != 0)
			{//reauthentication.
				UserName = authDisplayName;
				IsReauthentication = true;
				DoesUserHavePin = PreferenceXamCache.Inst.IsPinEnabled;
				DoesUserHaveBioAuth = PreferenceXamCache.Inst.IsBioAuthEnabled;
			}
			
			// Runs after the cache check above, so help text is only loaded when neither the
			// caller nor the cache marked this as reauthentication.
			if (!IsReauthentication)//This is here in case they try logging in as a different user after timing out. 
			{
				Help = Injection.Resolve<IMWLogin>().GetHelpText();
			}

			// The page setter is static and assigned only once, so creating this view model again
			// does not replace it. Failures are reported in the background and never passed back
			// to the caller.
			if (VersionBridge.Inst.SetMobileAppDevicePage == null)
			{
				VersionBridge.Inst.SetMobileAppDevicePage = async (string pageIndexSerialized) =>
				{
					int pageIndex = JsonConvert.DeserializeObject<int>(pageIndexSerialized);
					return await ConnectionManager.Inst.RunWebMethod(async () =>
					{
						await Injection.Resolve<IMobileAppDevice>().SetDevicePageForDevice(pageIndex);
					}, async (WebException webEx) =>
					{
						TaskEx.FireAndForget(() => new Task(() => ODException.SubmitUnhandledException?.Invoke(webEx, false))); //typically because web service deployed but MobileAppDevice service not yet deployed.
					}, async (XamException xamEx) =>
					{
						TaskEx.FireAndForget(() => new Task(() => ODException.SubmitUnhandledException?.Invoke(xamEx, false))); //typically because web service deployed but MobileAppDevice service not yet deployed.
					}, async (Exception ex) =>
					{
						TaskEx.FireAndForget(() => new Task(() => ODException.SubmitUnhandledException?.Invoke(ex, false))); //typically because web service deployed but MobileAppDevice service not yet deployed.
					}, true);
				};
			}
		}

		/// <inheritdoc/>
		public override async Task OnPagePushed()
		{
			// Biometric users are prompted as soon as the page appears, so they don't have to tap
			// anything.
			if (DoesUserHaveBioAuth)
			{
				await LoginCommand.ExecuteAsync();
			}
		}

		/// <summary>
		/// Logins into the app with the credentials stored in this viewmodel and retrieves flags. Navigates to main page on success.
		/// </summary>
		public IAsyncCommand LoginCommand => SetCommandReentranceBlockAsync(() => LoginCommand, async () =>
		{
			if (!ValidateUI())
			{
				return;
			}
			try
			{
				long userIdentifier = 0;
				string error = "Invalid username or password.";
				try
				{
					if (DoesUserHavePin)
					{
						// The limit is checked before any comparison, so even a correct PIN is
						// rejected once the count is reached.
						if (PreferenceXamCache.Inst.PinFailedAttempts >= MaxPinAttempts)
						{
							throw new XamException("Max pin attempts reached. Please login with your password and reset your pin in settings.", EServiceLogEnumX.eServiceAction.ODMobileError);
						}
						await ShowLoadingPage("Validating pin...");//cannot use SetLoading().First(); because the user is not authenticated.
						// Each wrong PIN adds to the saved count, so the count survives closing
						// and reopening the app.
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
						(bool authenticated, string authError) = await Injection.Resolve<IBioAuthentication>().TryValidateWithBioAuth(true);
						if (authenticated)
						{
							userIdentifier = PreferenceXamCache.Inst.CurUserNum;
							await ShowLoadingPage("Loading...");//cannot use SetLoading().First(); because the user is not authenticated.
						}
						else
						{
							error = authError;
						}
					}
					else
					{
						await ShowLoadingPage("Validating credentials...");//cannot use SetLoading().First(); because the user is not authenticated.
						userIdentifier = await Injection.Resolve<IMWLogin>().GetUserIdentifier(UserName, Password);
					}
				}
				catch (XamException xamEx)
				{
					error = xamEx.Message;
				}
				catch (WebException webEx)
				{
					error = "A connection error occurred. Please check your Internet connection and try again.";
				}
				catch (Exception ex)
				{
					ODException.SubmitUnhandledException(ex, false);
					error = "An unknown error occured while validating your credentials. Please try again.";
				}

				// Zero is the only failure signal, whichever login path ran; error holds the
				// message from the path that failed.
				if (userIdentifier == 0) //Failed login.
				{
					SetError(error);
					return;
				}
				else if (NavigationManager.Inst.GetModalStack()?.Count > 0)
				{
					//If user was shown a modal login page because they had some timed out session, pop that modal login page without writing to preferences or pushing any new pages.
					await NavigationManager.Inst.PopModalAsync();
					return;
				}
				//Login Success, save the provided credentials for future use in case of reauthentication. OD does not recommend storing the password in plain text so we don't.
				Injection.Resolve<IMWLogin>().SaveCredentials(UserName, userIdentifier);

				//We just retrieved info from webservice and saved it to preferences. Now prepare all of the data that we will use during the mobile-app-lifecycle.
				try
				{
					// Can throw if the saved clinic is no longer available to this user; the error
					// is shown and the rest of the login setup is skipped.
					await SoftResetApplication();
				}
				catch (XamException xam)
				{
					SetError(xam.Message);
					return;
				}
				Injection.Resolve<IMWLogin>().RegisterForReauthentication();
				await ODException.SwallowAnyException(async () =>
				{
					await Injection.Resolve<IDeviceValidation>().RegisterDeviceForPush(); //shouldn't fail since this is initial login step. But when changing clinics, this failed before SoftReset so we push it down here now.
				});
				// These are subscribed once per login and removed in the logout handler below, so
				// the logout handler must run before logging in again or the handlers will be
				// attached twice.
				UIActions.OnEnteringForeground += UnpauseManagers;
				UIActions.OnEnteringBackground += PauseManagers;
				_newMasterPageSignedIn = NewMasterPage;
				NewLoginPageSignedIn = NewLoginPage;
				NavigationManager.Inst.MainPage = await NewMasterPage();
				await PushProcessor.Inst.Init();
				await ODMSignalProcessor.Inst.Init();
				await ConnectionManager.Inst.Init();
				Injection.Resolve<IMWLogin>().RegisterVersionBridge();

				// Clears only the PreferenceXam table, so preferences survive a versioned logout.
				// A versioned-only logout then keeps the app open on the login page, while a full
				// logout wipes all stored preferences.
				LogoutEvents.SetVersionedLogout(async (isVersionedLogoutOnly) =>
				{
					await Injection.Resolve<IMobileAppDevice>().SetDevicePageForDevice(0);
					VersionBridge.Inst.Reset();
					Injection.Resolve<IMWLogin>().UnregisterForReauthentication();
					TaskEx.FireAndForget(Injection.Resolve<ISecurityLogs>().MakeLogEntry(SecurityLogX.PermissionXs.ODMobileLogoff, PreferenceXamCache.Inst.CurUserNum, $"User: {PreferenceXamCache.Inst.CurUserName} has logged off of OD Mobile"));
					UIActions.OnEnteringForeground -= UnpauseManagers;
					UIActions.OnEnteringBackground -= PauseManagers;
					await ManagerAbs.EndAllManagers();
					await DatabaseAbs.Inst.ClearDatabase(typeof(PreferenceXam));
					await ODException.SwallowAnyException(async () =>
					{
						await Injection.Resolve<IDeviceValidation>().UnregisterDeviceForPush();
					});//don't fail if there's no internet. Push will just get sent to them the next time they log on if they didn't log off before un-installing the app.
					if (isVersionedLogoutOnly)
					{
						await PreferenceXamCache.Inst.ClearTelbeTixUserPrefs();
						NavigationManager.Inst.MainPage = NewLoginPage(false);
					}
					else
					{
						await PersistentProperties.ClearAll();
						await PreferenceXamCache.Inst.ClearAll();
					}
				});
			}
			catch (WebException wex)
			{
				SetError("Unable to establish a connection. Please check your Internet connection and try again.");
				if (ODBuild.IsDebug())
				{
					SetError(wex.Message);
				}
			}
			catch (Exception ex)
			{
				SetError("An unknown error occurred. Please try again.");
				if (ODBuild.IsDebug())
				{
					SetError($"{ex.Message}{ex.StackTrace}");
				}
				ODException.SubmitUnhandledException(ex, false);
			}
			finally
			{
				await HideLoadingPage();
			}
		});

		public IAsyncCommand LogoutCommand => SetCommandReentranceBlockAsync(() => LogoutCommand, async () =>
		{
			// Used when logout runs without a handler set by this session's login. It clears the
			// whole database, not just the PreferenceXam table.
			if (LogoutEvents.OnVersionedLogout == null)
			{
				LogoutEvents.SetVersionedLogout(async (isVersionedLogoutOnly) =>
				{
					await Injection.Resolve<IMobileAppDevice>().SetDevicePageForDevice(0);
					VersionBridge.Inst.Reset();//we were in lockdown mode and logging off. Cancel any sessions
					TaskEx.FireAndForget(Injection.Resolve<ISecurityLogs>().MakeLogEntry(SecurityLogX.PermissionXs.ODMobileLogoff, PreferenceXamCache.Inst.CurUserNum, $"User: {PreferenceXamCache.Inst.CurUserName} has logged off of OD Mobile"));
					await DatabaseAbs.Inst.ClearDatabase();
					await ODException.SwallowAnyException(async () =>
					{
						await Injection.Resolve<IDeviceValidation>().UnregisterDeviceForPush();
					});//don't fail if there's no internet. Push will just get sent to them the next time they log on if they didn't log off before un-installing the app.
					if (!isVersionedLogoutOnly)
					{
						await PersistentProperties.ClearAll();
						await PreferenceXamCache.Inst.ClearAll();
					}
				});
			}
			await LogoutEvents.Logout(this, false);
		});

		public IAsyncCommand UsePasswordCommand => SetCommand(() => UsePasswordCommand, () =>
		{
			DoesUserHavePin = false;
			DoesUserHaveBioAuth = false;
			Errors = new System.Collections.Generic.List<string>();
		});

		public IAsyncCommand PinChangedCommand => SetCommandReentranceBlockAsync(() => PinChangedCommand, async () =>
		{
			// Keeps only the first four characters, then tries to log in once exactly four have
			// been entered.
			if (Pin.Length > 4)
			{
				Pin = Pin.Substring(0,4);
			}
			if(Pin.Length == 4)
			{
				await LoginCommand.ExecuteAsync();
			}
		});


		/// <summary>
		/// Assumes IsLoggedIn and that the OD username has already been validated.
		/// Clears the local database and ensures that it is up to date with the server's. Also hydrates essential managers that provide app-wide features.
		/// Throws XamException if last-synced clinic is no longer accessible by the user.
		/// </summary>
		public static async Task SoftResetApplication()
		{
			await CacheManagerAbs<ODMCacheManager>.Inst.Init();
			// The cache must be loaded before this check, because the list of available clinics
			// comes from it.
			if (!Injection.ResolveCache<MobileCacheX>().ListAvailableClinicNums.Contains(PreferenceXamCache.Inst.ClinicNum))
			{
				throw new XamException($"This user does not have permission to access this clinic ({Injection.ResolveCache<ClinicCache>().GetOneByPK(PreferenceXamCache.Inst.ClinicNum).Abbr}). If this problem persists, logout and try again.", EServiceLogEnumX.eServiceAction.ODMobileError);
			}
			// SmsManager is ended before it is started again, so any existing instance is
			// replaced.
			await SmsManager.Inst.End(); //Handles case where script running in test environment swaps out the Injection instance. 
			await SmsManager.Inst.Init();
		}

		/// <summary>
		/// Changes medical backup clinic to given clinic num. Signs user out of app. Clears Database. Makes sure what we were synced to still exists in the web servie. Pushes masterpage as if user had just logged in.
		/// Provided VM should contain the logic to return MAWHome or MAWSettings.
		/// </summary>
		public static async Task SwitchClinics(long clinicNum, ViewModelBase vm)
		{
			// The new clinic is saved before the reset, so SoftResetApplication checks access
			// against the new clinic.
			PreferenceXamCache.Inst.ClinicNum = clinicNum;
			// The menu's tab that the switch is made from, which the new pages open on.
			Enum tabMenu = NavigationManager.Inst.TabCur;
			await vm.ShowLoadingPage("Switching clinic...");
			try
			{
				await ODException.SwallowAnyException(async () =>
				{
					// Push is unregistered first and registered again only after
					// SoftResetApplication succeeds, so a device is never registered for a clinic
					// the user cannot access.
					await Injection.Resolve<IDeviceValidation>().UnregisterDeviceForPush(); //in this start up process, only register device for push after HydrateAppBeforeAuthentication() succeeds, because the ClinicNum may not have been validated as accessible.
				});
				await ConnectionManager.Inst.End();
				await ODMSignalProcessor.Inst.End();
				// Everything except the PreferenceXam table is cleared, so the ClinicNum just
				// saved is kept.
				await DatabaseAbs.Inst.ClearDatabase(typeof(PreferenceXam));
				await DatabaseAbs.Inst.Initialize();
				await SoftResetApplication();
				await ODMSignalProcessor.Inst.Init();
				await ConnectionManager.Inst.Init();
				await ODException.SwallowAnyException(async () =>
				{
					await Injection.Resolve<IDeviceValidation>().RegisterDeviceForPush(); //in this start up process, only register device for push after HydrateAppBeforeAuthentication() succeeds, because the ClinicNum may not have been validated as accessible.
				});
				NavigationManager.Inst.MainPage = await _newMasterPageSignedIn();
				NavigationManager.Inst.SetCurrentTabbedPage(tabMenu);
			}
			finally
			{
				await vm.HideLoadingPage();
			}
		}

		private bool ValidateUI()
		{
			Errors = new System.Collections.Generic.List<string>();
			_userName.Errors.Clear();
			_password.Errors.Clear();
			_pin.Errors.Clear();

			if (!_userName.Validate())
			{
				SetError("Username is required.");
				return false;
			}

			// PIN takes priority: with a PIN set, only the PIN is checked. With biometrics only,
			// nothing beyond the user name is required.
			if (DoesUserHavePin)
			{
				if (!_pin.Validate())
				{
					SetError("Pin is required.");
					return false;
				}
			}
			else if (!DoesUserHaveAltFormOfAuth)//if they don't have bio-auth or pin, then they had to use username/password. 
			{
				if (!_password.Validate())
				{
					SetError("Password is required.");
					return false;
				}
			}
			return true;
		}

		private static void UnpauseManagers(object sender, EventArgs args)
		{
			TaskEx.FireAndForget(ManagerAbs.ResumeAllManagers);
		}

		private static void PauseManagers(object sender, EventArgs args)
		{
			TaskEx.FireAndForget(ManagerAbs.PauseAllManagers);
		}
	}
}
