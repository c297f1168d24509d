/*
 * View model for a security settings page: it exposes PIN and biometric switches and a lock
 * frequency, all read from and written straight to the PreferenceXamCache singleton. The toggle
 * commands compare each switch with a remembered previous value so that only an off-to-on change
 * starts setup. During setup the switch is held off until a PIN popup or a biometric check
 * succeeds. OnPagePushed loads device biometric support and clears the PIN after too many failed
 * attempts. The static SwitchClinics stops the data services, wipes and rebuilds them in order,
 * then leaves the page.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Managers.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace PritaVia.Shared.Pages.Common {
	public class SecuritySettingsVM : ViewModelBase {
		public bool IsBioAuthEnabled {
			get => PreferenceXamCache.Inst.IsBioAuthEnabled;
			set {
				PreferenceXamCache.Inst.IsBioAuthEnabled = value;
				RaisePropertyChanged(() => IsBioAuthEnabled);
			}
		}

		/// <summary>
		/// The attribute names CanUserRegisterForBioAuth, which is computed from this value.
		/// </summary>
		[ODBindableProperty(nameof(CanUserRegisterForBioAuth))]
		public bool IsPinEnabled {
			get => PreferenceXamCache.Inst.IsPinEnabled;
			set {
				PreferenceXamCache.Inst.IsPinEnabled = value;
				RaisePropertyChanged(() => IsPinEnabled);
			}
		}

		public LockFrequency LockFrequencySelectedItem {
			// Both casts convert by underlying numeric value, so this enum and
			// MobileWeb.LockFrequency must keep matching values.
			get => (LockFrequency)PreferenceXamCache.Inst.LockFrequency;
			set => PreferenceXamCache.Inst.LockFrequency = (MobileWeb.LockFrequency)value;
		}

		public List<LockFrequency> ListLockFrequencySource => Enum.GetValues(typeof(LockFrequency)).Cast<LockFrequency>().ToList();

		public string BioAuthText => $"Use {Injection.Resolve<IBioAuthentication>().GetBioAuthDescription()}";

		[ODBindableProperty(nameof(CanUserRegisterForBioAuth))]
		public bool IsBioAuthSupported {
			// Reads true until OnPagePushed stores the device's real answer.
			get => GetBindableProperty(() => IsBioAuthSupported, true);
			set => SetBindableProperty(() => IsBioAuthSupported, value);
		}

		/// <summary>
		/// Biometric registration is offered only while the PIN is off and the device supports it.
		/// </summary>
		public bool CanUserRegisterForBioAuth => !IsPinEnabled && IsBioAuthSupported;

		public bool IsODMobile => PersistentProperties.AppCur == AlvoNorTarget.Staff;

		/// <summary>
		/// Last switch value seen by the toggle command, seeded in the constructor from stored
		/// preferences.
		/// </summary>
		private bool _prevBioAuth = false;

		private bool _prevPinEnabled = false;

		public SecuritySettingsVM() {
			_prevBioAuth = PreferenceXamCache.Inst.IsBioAuthEnabled;
			_prevPinEnabled = PreferenceXamCache.Inst.IsPinEnabled;
		}

		public override async Task OnPagePushed() {
			IsBioAuthSupported = await Injection.Resolve<IBioAuthentication>().IsBioAuthSupported();
			// Once failures reach the limit, the PIN is turned off, the counter is reset and the
			// stored PIN is emptied, forcing a new one.
			if(PreferenceXamCache.Inst.PinFailedAttempts >= MWLoginVM.MaxPinAttempts) {
				IsPinEnabled = false;
				PreferenceXamCache.Inst.PinFailedAttempts = 0;
				PreferenceXamCache.Inst.Pin = "";
				await DisplayAlert("Pin Reset", "You have too many failed login attempts. You must reset your pin.", "OK");
			}
		}

		public IAsyncCommand OnPinToggledCommand => SetCommandReentranceBlockAsync(() => OnPinToggledCommand, async () => {
			bool prev = _prevPinEnabled;
			_prevPinEnabled = IsPinEnabled;
			// Nothing happens when the switch was turned off or did not change; only an off-to-on
			// change continues.
			if (!IsPinEnabled || prev == IsPinEnabled) { return; }
			Errors = new List<string>();
			// Held off until the popup returns a valid PIN; then only a SHA-512 hash of it is
			// stored.
			IsPinEnabled = false;
			_prevPinEnabled = false;
			PinInputVM viewModel = new PinInputVM();
			await NavigationManager.Inst.PushPopupAsync(new PinInputPage(viewModel), true);
			if (viewModel.IsPinValid) {
				PreferenceXamCache.Inst.Pin=EncryptionUtils.HashSHA512(viewModel.Pin);
				PreferenceXamCache.Inst.PinFailedAttempts = 0;
				IsPinEnabled = true;
				_prevPinEnabled = true;
			}
		});

		public IAsyncCommand OnBioAuthToggledCommand => SetCommandReentranceBlockAsync(() => OnBioAuthToggledCommand, async () => {
			bool prev = _prevBioAuth;
			_prevBioAuth = IsBioAuthEnabled;
			// Same rule as the PIN toggle: only an off-to-on change goes on to a biometric check.
			if (!IsBioAuthEnabled || prev == IsBioAuthEnabled) { return; }
			IsBioAuthEnabled = false;
			_prevBioAuth = false;
			Errors = new List<string>();
			var result = await Injection.Resolve<IBioAuthentication>().TryValidateWithBioAuth(false);
			// Item1 is success; on failure Item2 is shown as the error.
			if(result.Item1) {
				IsBioAuthEnabled = true;
				_prevBioAuth = true;
			}else {
				SetError(result.Item2);
			}
		});

		public IAsyncCommand OnPinResetPressedCommand => SetCommandReentranceBlockAsync(() => OnPinResetPressedCommand, async () => {
			await Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.ValidatePIN);
		});

		public static async Task SwitchClinics(long clinicNum, ViewModelBase vm) {
			// Saved before teardown; the PreferenceXam table is kept when the database is cleared,
			// so the rebuilt cache starts with this clinic.
			PreferenceXamCache.Inst.ClinicNum = clinicNum;
			await vm.ShowLoadingPage("Loading clinic...");
			try {
				//try - so that this works regardless of server version. Will only therrow a webex if unsupported version. 
				await ODException.SwallowAnyException(async () => await Injection.Resolve<IDeviceValidation>().UnregisterDeviceForPush());
				// Services are stopped before the database is cleared, then started again in
				// reverse order.
				await ConnectionManager.Inst.End();
				await SignalProcessorAbs<ODMSignalProcessor, ODMCacheManager>.Inst.End();
				await DatabaseAbs.Inst.ClearDatabase(new Type[] { typeof(PreferenceXam) });
				await DatabaseAbs.Inst.Initialize();
				await CacheManagerAbs<ODMCacheManager>.Inst.Init();
				await SignalProcessorAbs<ODMSignalProcessor, ODMCacheManager>.Inst.Init();
				await ConnectionManager.Inst.Init();
				//try - so that this works regardless of server version. Will only therrow a webex if unsupported version. 
				await ODException.SwallowAnyException(async () => await Injection.Resolve<IDeviceValidation>().RegisterDeviceForPush());
				await NavigationManager.Inst.PopAsync();
			} finally {
				// Runs even when a step throws, so the loading page never stays up; the exception
				// still propagates.
				await vm.HideLoadingPage();
			}
		}
	}
}
