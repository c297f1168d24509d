/*
 * A view model for the staff sign-in screen. It checks the user in one of three ways: a PIN stored
 * on the device, the device's biometric check, or a username and password sent through IMWLogin. A
 * successful check either closes a modal reauthentication or builds the signed-in app. Building
 * the app saves credentials, runs SoftResetApplication, registers for push and reauthentication,
 * hooks background and foreground events, sets MWMasterPage as the main page and starts the push,
 * signal and connection processors. It also installs the logout handler that reverses those steps.
 * SwitchClinics reuses the same teardown-and-reset path when the clinic changes.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Linq;
using PritaVia.Base;
using PritaVia.Shared.Managers.Common;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.Staff;
using Newtonsoft.Json;
using RenneRen;
using CodeBase;
using RenneRen.SecurityLogX;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamPage(pageId:14)]
	public class MWLoginVM : ViewModelBase {
		public override string Header => "Molarix Login";

		public string UserName {
			get { return _userName.Value;  }
			set { _userName.Value = value; RaisePropertyChanged(()=>UserName); }
		}
		/// <summary>
		/// Each backing ValidatableString carries its own rules, added in the constructor. The
		/// setters write into it and raise change notification so the bound field updates.
		/// </summary>
		ValidatableString _userName = new ValidatableString();

		public string Password {
			get { return _password.Value; }
			set { _password.Value = value; RaisePropertyChanged(() => Password); }
		}
		ValidatableString _password = new ValidatableString();

		public string Pin {
			get { return _pin.Value; }
			set { _pin.Value = value; RaisePropertyChanged(() => Pin); }
		}
		ValidatableString _pin = new ValidatableString();

		/// <summary>
		/// Used as the content page for the app on inactivity if the Do Not Close session setting is on.
		/// </summary>
		public bool IsReauthentication { 
			get { return GetBindableProperty(() => IsReauthentication, false); } 
			set { SetBindableProperty(() => IsReauthentication, value); } 
		}

		/// <summary>
		/// The text is built on each read from the resolved biometric service's description and
		/// upper-cased, e.g. a description of "fingerprint" gives "UNLOCK WITH FINGERPRINT".
		/// </summary>
		public string UnlockBioAuthText { get {
				return ("UNLOCK WITH " + Injection.Resolve<IBioAuthentication>().GetBioAuthDescription()).ToUpper();
			} }

		/// <summary>
		/// Tied to DoesUserHaveAltFormOfAuth because that property has no setter and is derived
		/// from this flag and DoesUserHaveBioAuth.
		/// </summary>
		[ODBindableProperty(nameof(DoesUserHaveAltFormOfAuth))]
		public bool DoesUserHavePin { 
			get { return GetBindableProperty(() => DoesUserHavePin, false); } 
			set { SetBindableProperty(() => DoesUserHavePin, value); } 
		}

		[ODBindableProperty(nameof(DoesUserHaveAltFormOfAuth))]
		public bool DoesUserHaveBioAuth { 
			get { return GetBindableProperty(() => DoesUserHaveBioAuth, false); } 
			set { SetBindableProperty(() => DoesUserHaveBioAuth, value); } 
		}

		/// <summary>
		/// True when either quick method is on. ValidateUI uses it to skip the password check on
		/// the biometric route.
		/// </summary>
		public bool DoesUserHaveAltFormOfAuth { get => DoesUserHavePin || DoesUserHaveBioAuth; }

		public MWLoginVM(bool isReauthentication = false) {
			if(ODBuild.IsDebug()) {
				UserName = Injection.UseDemoServices ? "doctordemo" : "Admin";
				Password = "Password1";
			}
			// Set from the argument first, but it can be forced to true below when a previous user
			// is cached.
			IsReauthentication = isReauthentication;

			_userName.Validations.Add(new IsNotNullOrEmptyRule("UserName is required"));
			_password.Validations.Add(new IsNotNullOrEmptyRule("Password is required"));
			_pin.Validations.Add(new IsNotNullOrEmptyRule("Pin is required"));

			// A non-empty cached name together with a nonzero user number means someone signed in
			// before. The screen then becomes a reauthentication that keeps that username and
			// offers whichever PIN or biometric options the user enabled.
			string curUserName = PreferenceXamCache.Inst.CurUserName;
			long curUserNum = PreferenceXamCache.Inst.CurUserNum;

			if(!String.IsNullOrEmpty(curUserName) && curUserNum != 0) {
				UserName = curUserName;
				IsReauthentication = true;
				DoesUserHavePin = PreferenceXamCache.Inst.IsPinEnabled;
				DoesUserHaveBioAuth = PreferenceXamCache.Inst.IsBioAuthEnabled;
			}
			// Help text is loaded only for a fresh sign-in, not a reauthentication.
			if(!IsReauthentication) {
				Help = Injection.Resolve<IMWLogin>().GetHelpText();
			}
			// VersionBridge.Inst is shared, so the callback is installed only by the first
			// instance. It reads a JSON integer such as "2" as page 2 and asks the server to move
			// this device there. Each failure kind is reported in the background with no user
			// message.
			if(VersionBridge.Inst.SetMobileAppDevicePage == null) {
				VersionBridge.Inst.SetMobileAppDevicePage = (string pageIndexSerialized) => {
					int pageIndex = JsonConvert.DeserializeObject<int>(pageIndexSerialized);
					return ConnectionManager.Inst.RunWebMethod(
						//Calls the webmethod to make this device go to the specified page index
						async () => { await Injection.Resolve<IMobileAppDevice>().SetDevicePageForDevice(pageIndex); },
						//Web Exception
						async(WebException webEx) => { TaskEx.FireAndForget(()=>new Task(()=> { ODException.SubmitUnhandledException?.Invoke(webEx, showUserMessage:false); })); },
						//Xam Exception
						async(XamException xamEx) => { TaskEx.FireAndForget(()=>new Task(()=> { ODException.SubmitUnhandledException?.Invoke(xamEx, showUserMessage:false); })); },
						//Standard exception
						async(Exception ex) => { TaskEx.FireAndForget(()=>new Task(()=> { ODException.SubmitUnhandledException?.Invoke(ex, showUserMessage:false); })); },
						showLoadingScreen: true
						);
					
				};
			}
		}

		/// <summary>
		/// Limit on wrong PINs, counted in PinFailedAttempts and reset to 0 by a correct PIN. Once
		/// 10 failures are recorded, the next PIN attempt is refused before any comparison.
		/// </summary>
		public static int MaxPinAttempts { get; } = 10;

		/// <summary>
		/// Biometric users are prompted as soon as the page appears, without waiting for a tap.
		/// </summary>
		public async override Task OnPagePushed() {
			if(DoesUserHaveBioAuth) {
				await LoginCommand.ExecuteAsync();
			}
		}

		/// <summary>
		/// The reentrance block stops repeated taps from starting overlapping logins. The resolved
		/// user number stays 0 on every failure path, and that is the single test used to decide
		/// success.
		/// </summary>
		public IAsyncCommand LoginCommand => SetCommandReentranceBlockAsync(() => LoginCommand, async () => {
			if(!ValidateUI()) {
				return;
			}
			try {
				long userIdentifier = 0;
				string error = "Invalid username or password.";

				//Validate Credentials
				try {
					// The PIN takes priority over biometrics. The password branch runs only when
					// both are off, which UsePasswordCommand arranges.
					if(DoesUserHavePin) {
						//Ensure the user is allowed to try to login with a pin, if they've tried too many times, refuse the pin
						if(PreferenceXamCache.Inst.PinFailedAttempts >= MaxPinAttempts) {
							throw new XamException("Max pin attempts reached. Please login with your password and reset your pin in settings.");
						}
						await ShowLoadingPage("Validating pin...");
						// A match resets the counter and reuses the cached user number; this
						// branch makes no server call.
						if(Pin.IsInputMatch(PreferenceXamCache.Inst.Pin)) {
							PreferenceXamCache.Inst.PinFailedAttempts = 0;
							userIdentifier = PreferenceXamCache.Inst.CurUserNum;
						} else {
							//One more failed attempt
							PreferenceXamCache.Inst.PinFailedAttempts++;
							// For example, 9 recorded failures plus this one make 10, so the next
							// attempt throws the max-attempts message.
							error = "Invalid pin.";
						}
					} else if(DoesUserHaveBioAuth) {
						// Item1 reports success and Item2 holds the message shown when it fails.
						Tuple<bool,string> bioAuthResult = await Injection.Resolve<IBioAuthentication>().TryValidateWithBioAuth();
						if(bioAuthResult.Item1) {
							userIdentifier = PreferenceXamCache.Inst.CurUserNum;
							await ShowLoadingPage("Loading...");
						} else {
							error = bioAuthResult.Item2;
						}
					} else {
						await ShowLoadingPage("Validating credentials...");
						// Only this branch goes to the server; a returned 0 is treated as a failed
						// login below.
						userIdentifier = await Injection.Resolve<IMWLogin>().GetUserIdentifier(UserName, Password);
					}
				} catch(XamException xam) {
					error = xam.Message;
				} catch(WebException) {
					error = "A connection error occurred. Please check your Internet connection and try again.";
				} catch(Exception ex) {
					ODException.SubmitUnhandledException(ex, showUserMessage: false);
					error = "An unknown error occured while validating your credentials. Please try again.";
				}

				//Display an error and leave the function if the user couldn't be validated
				if(userIdentifier == 0) {
					SetError(error);
					return;
				}
				
				//If we're showing reauthentication screen as a modal from modal page, dismiss out of modal.
				if(NavigationManager.Inst.GetModalStack()?.Count > 0) {
					await NavigationManager.Inst.PopModalAsync();
					return;	
				}

				//Load initial data
				Injection.Resolve<IMWLogin>().SaveCredentials(UserName, userIdentifier);
				
				// A clinic-permission failure thrown by SoftResetApplication stops the sign-in and
				// shows its message.
				try {
					await SoftResetApplication();
				} 
				catch(XamException xam) {
					SetError(xam.Message);
					return;
				}

				Injection.Resolve<IMWLogin>().RegisterForReauthentication();

				await ODException.SwallowAnyException(() => Injection.Resolve<IDeviceValidation>().RegisterDeviceForPush());

				// The handlers are static methods, so the logout handler below can remove the same
				// delegates. Without that removal, a later login would add them a second time.
				UIActions.OnEnteringForeground += UnpauseManagers;
				UIActions.OnEnteringBackground += PauseManagers;
				NavigationManager.Inst.MainPage = new MWMasterPage();
				await PushProcessor.Inst.Init();
				await ODMSignalProcessor.Inst.Init();
				await ConnectionManager.Inst.Init();
				// Registered here so logout can undo this sign-in: it resets the device page, logs
				// the logoff, unhooks events, ends managers and unregisters push. A versioned-only
				// logout clears just the mobile user preferences and shows a fresh login page;
				// otherwise all persistent properties and preferences are cleared.
				LogoutEvents.SetVersionedLogout(async (isVersionedLogoutOnly) => { 
					await Injection.Resolve<IMobileAppDevice>().SetDevicePageForDevice(0); 
					VersionBridge.Inst.Reset();
					Injection.Resolve<IMWLogin>().UnregisterForReauthentication();
					TaskEx.FireAndForget(Injection.Resolve<ISecurityLogs>().MakeLogEntry(PermissionXs.LogOff, PreferenceXamCache.Inst.CurUserNum, "User: " + PreferenceXamCache.Inst.CurUserName + " has logged off of Molarix Mobile"));
					UIActions.OnEnteringForeground -= UnpauseManagers;
					UIActions.OnEnteringBackground -= PauseManagers;
					await ManagerAbs.EndAllManagers();
					await DatabaseAbs.Inst.ClearDatabase(typeof(PreferenceXam)); //This table is pulled into memory in every view model for speed.
					await ODException.SwallowAnyException(()=> Injection.Resolve<IDeviceValidation>().UnregisterDeviceForPush());
					if(isVersionedLogoutOnly) {
						await PreferenceXamCache.Inst.ClearODMobileUserPrefs();
						NavigationManager.Inst.MainPage = new MWLoginPage(false);
					}
					else {
						await PersistentProperties.ClearAll();
						await PreferenceXamCache.Inst.ClearAll();
					}
				});
			}
			catch(WebException webEx) {
				SetError("Unable to establish a connection. Please check your Internet connection and try again.");
				if(ODBuild.IsDebug()) {
					SetError(webEx.Message);
				}
			}
			catch(Exception ex) {
				SetError("An unknown error occurred. Please try again.");
				if(ODBuild.IsDebug()) {
					SetError(ex.Message + ex.StackTrace);
				}
				ODException.SubmitUnhandledException(ex, showUserMessage:false);
			}
			finally {
				// Runs on every exit, including the early returns, so the loading page never stays
				// up.
				await HideLoadingPage();
			}
		});

		/// <summary>
		/// Clears old errors and then reports only the first missing field. The username is always
		/// required. A PIN is required on the PIN route, a password only when no quick method is
		/// on, and the biometric route needs just the username.
		/// </summary>
		bool ValidateUI() {
			Errors = new List<string>();

			_userName.Errors.Clear();
			_password.Errors.Clear();
			_pin.Errors.Clear();

			if(!_userName.Validate()) {
				SetError("Username is required.");
				return false;
			}
			if(DoesUserHavePin) {
				if(!_pin.Validate()) {
					SetError("Pin is required.");
					return false;
				}
			}
			else if (!DoesUserHaveAltFormOfAuth && !_password.Validate()) {
				SetError("Password is required.");
				return false;
			}
			return true;
		}

		/// <summary>
		/// A fallback handler is installed only when login has not registered one. It clears the
		/// whole database rather than one table.
		/// </summary>
		public IAsyncCommand LogoutCommand => SetCommandReentranceBlockAsync(() => LogoutCommand, async () => {
			if(LogoutEvents.OnVersionedLogout == null) {
				LogoutEvents.SetVersionedLogout(async (isVersionedLogoutOnly) => { 
					await Injection.Resolve<IMobileAppDevice>().SetDevicePageForDevice(0); 
					VersionBridge.Inst.Reset();
					TaskEx.FireAndForget(Injection.Resolve<ISecurityLogs>().MakeLogEntry(PermissionXs.LogOff, PreferenceXamCache.Inst.CurUserNum, "User: " + PreferenceXamCache.Inst.CurUserName + " has logged off of Molarix Mobile"));
					await DatabaseAbs.Inst.ClearDatabase();
					await ODException.SwallowAnyException(()=> Injection.Resolve<IDeviceValidation>().UnregisterDeviceForPush());
					if(!isVersionedLogoutOnly) {
						await PersistentProperties.ClearAll();
						await PreferenceXamCache.Inst.ClearAll();
					}
				});
			}
			await LogoutEvents.Logout(this, false, "");
		});

		/// <summary>
		/// Turning off both quick methods sends ValidateUI and LoginCommand down the password
		/// branch.
		/// </summary>
		public IAsyncCommand UsePasswordCommand => SetCommand(() => UsePasswordCommand, () => {
			DoesUserHavePin = false;
			DoesUserHaveBioAuth = false;
			Errors = new List<string>();
		});

		public IAsyncCommand PinChangedCommand => SetCommandReentranceBlockAsync(() => PinChangedCommand, async () => {
			// Input is cut to four digits, e.g. "12345" becomes "1234", and login starts on its
			// own once exactly four are entered.
			if(Pin.Length > 4) {
				Pin = Pin.Substring(0,4);
			}
			if(Pin.Length == 4) {
				await LoginCommand.ExecuteAsync();
			}
		});

		/// <summary>
		/// Only call this method IF we know that the user has the same claims as the user previously logged in. 
		/// However, if the patient has changed or the user timed out and we return from the background it counts as a soft reset.
		/// </summary>
		public static async Task SoftResetApplication() {

			// The cache is reloaded first because the clinic check reads from it. When the stored
			// clinic is not in the user's list, it throws a XamException naming the clinic's
			// abbreviation, and callers show that text.
			await ODMCacheManager.Inst.Init();

			if(!Injection.ResolveCache<MobileCacheX>().ListAvailableClinicNums.Contains(PreferenceXamCache.Inst.ClinicNum)) {
				throw new XamException("This user does not have permission to access this clinic (" + Injection.ResolveCache<ClinicCache>().GetOneByPK(PreferenceXamCache.Inst.ClinicNum).Abbr + "). If this problem persists, logout and try again.");
			}

			await SmsManager.Inst.End();
			await SmsManager.Inst.Init();
		}

		public static async Task SwitchClinics(long clinicNum, ViewModelBase vm) {
			
			// The new clinic is stored before teardown so SoftResetApplication checks the new
			// clinic. An exception from any step goes to the caller after the loading page is
			// hidden.
			PreferenceXamCache.Inst.ClinicNum = clinicNum;
			await vm.ShowLoadingPage("Switching clinic...");

			try {
				//Device Push
				await ODException.SwallowAnyException(()=> Injection.Resolve<IDeviceValidation>().UnregisterDeviceForPush());

				//Cleanup
				await ConnectionManager.Inst.End();
				await ODMSignalProcessor.Inst.End();
				// Tables are cleared and then recreated before the cache reload that follows.
				await DatabaseAbs.Inst.ClearDatabase(typeof(PreferenceXam)); //This table is pulled into memory in every view model for speed.
				//Recreates all tables
				await DatabaseAbs.Inst.Initialize();

				//Process login with new clinicNum
				await SoftResetApplication();

				//Turn on all managers with all new data
				await ODMSignalProcessor.Inst.Init();
				await ConnectionManager.Inst.Init();

				//Device Push
				await ODException.SwallowAnyException(()=> Injection.Resolve<IDeviceValidation>().RegisterDeviceForPush());

				//Init
				NavigationManager.Inst.MainPage = new MWMasterPage();

				//Put user on new clinic, more options, when finished loading
				NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.MoreOptions);
			}
			finally {
				await vm.HideLoadingPage();
			}
		}

		/// <summary>
		/// Fire-and-forget lets the app event return at once rather than wait for every manager.
		/// </summary>
		static void UnpauseManagers (object sender, EventArgs args) {
			TaskEx.FireAndForget(ManagerAbs.ResumeAllManagers);
		}

		static void PauseManagers (object sender, EventArgs args) {
			TaskEx.FireAndForget(ManagerAbs.PauseAllManagers);
		}
	}
}
