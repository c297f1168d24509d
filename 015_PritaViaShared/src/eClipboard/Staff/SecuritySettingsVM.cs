/*
 * Backs a staff security settings screen whose PIN, biometric and lock-frequency values are read
 * from and written straight to PreferenceXamCache.Inst. Turning PIN or biometric on first forces
 * the switch back off. It turns the switch on again only after a PIN popup returns a valid PIN or
 * biometric validation succeeds. The _prev fields hold each switch's last settled value, so the
 * toggle commands can tell a real off-to-on change apart from a repeat or a switch-off.
 * OnPagePushed checks whether the device supports biometrics and clears the PIN once failed
 * attempts reach the login limit.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class SecuritySettingsVM : ViewModelBase
    {
        #region Private Members

        /// <summary>
        /// Last settled value of each switch, seeded from the cache in the constructor and updated
        /// by the toggle commands.
        /// </summary>
        private bool _prevBioAuth;
        private bool _prevPinEnabled;

        #endregion Private Members

        #region Constructor

        public SecuritySettingsVM()
        {
            _prevBioAuth = PreferenceXamCache.Inst.IsBioAuthEnabled;
            _prevPinEnabled = PreferenceXamCache.Inst.IsPinEnabled;
        }
        #endregion Constructor

        #region Commands

        public async override Task OnPagePushed()
        {
            IsBioAuthSupported = await Injection.Resolve<IBioAuthentication>().IsBioAuthSupported();
            // Reaching MWLoginVM.MaxPinAttempts disables the PIN, resets the counter and blanks
            // the stored PIN, so a new PIN has to be set through the toggle.
            if (PreferenceXamCache.Inst.PinFailedAttempts >= MWLoginVM.MaxPinAttempts)
            {
                IsPinEnabled = false;
                PreferenceXamCache.Inst.PinFailedAttempts = 0;
                PreferenceXamCache.Inst.Pin = "";
                await DisplayAlert("Pin Reset", "You have too many failed login attempts. You must reset your pin.", "OK");
            }
        }

        public IAsyncCommand OnPinToggledCommand =>
            SetCommandReentranceBlockAsync(() => OnPinToggledCommand, async () =>
            {
                bool prev = _prevPinEnabled;
                _prevPinEnabled = IsPinEnabled;
                // Only an off-to-on change goes further. Switching off has already been saved to
                // the cache by the IsPinEnabled setter, and an unchanged value is ignored.
                if (!IsPinEnabled || prev == IsPinEnabled) //Nothing changed
                {
                    return;
                }
                Errors = new List<string>();
                // The switch and its previous value are set off before the popup opens, so
                // cancelling or entering an invalid PIN leaves the PIN disabled.
                IsPinEnabled = false;
                _prevPinEnabled = false;
                PinInputVM vm = new PinInputVM();
                await NavigationManager.Inst.PushPopupAsync(new PinInputPage(vm), true);
                if (vm.IsPinValid)
                {
                    // Only the SHA-512 hash of the entered PIN is stored, and the failed-attempt
                    // count restarts at zero.
                    PreferenceXamCache.Inst.Pin = EncryptionUtils.HashSHA512(vm.Pin);
                    PreferenceXamCache.Inst.PinFailedAttempts = 0;
                    IsPinEnabled = true;
                    _prevPinEnabled = true;
                }
            });

        public IAsyncCommand OnBioAuthToggledCommand =>
            SetCommandReentranceBlockAsync(() => OnBioAuthToggledCommand, async () =>
            {
                bool prev = _prevBioAuth;
                _prevBioAuth = IsBioAuthEnabled;
                if (!IsBioAuthEnabled || prev == IsBioAuthEnabled) //Nothing changed
                {
                    return;
                }
                // Same pattern as the PIN toggle: the switch stays off until
                // TryValidateWithBioAuth succeeds, and on failure its Item2 message is set as the
                // error.
                IsBioAuthEnabled = false;
                _prevBioAuth = false;
                Errors = new List<string>();
                Tuple<bool, string> result = await Injection.Resolve<IBioAuthentication>().TryValidateWithBioAuth(false);
                if (result.Item1)
                {
                    IsBioAuthEnabled = true;
                    _prevBioAuth = true;
                }
                else
                {
                    SetError(result.Item2, null);
                }
            });

        #endregion Commands

        public bool IsBioAuthEnabled
        {
            get => PreferenceXamCache.Inst.IsBioAuthEnabled;
            set
            {
                PreferenceXamCache.Inst.IsBioAuthEnabled = value;
                RaisePropertyChanged(() => IsBioAuthEnabled);
            }
        }

        [ODBindableProperty(nameof(CanUserRegisterForBioAuth))]
        public bool IsPinEnabled
        {
            get => PreferenceXamCache.Inst.IsPinEnabled;
            set
            {
                PreferenceXamCache.Inst.IsPinEnabled = value;
                RaisePropertyChanged(() => IsPinEnabled);
            }
        }

        public LockFrequency LockFrequencySelectedItem
        {
            // Converts between this LockFrequency and MobileWeb.LockFrequency by underlying value;
            // the setter raises no property change.
            get => (LockFrequency)PreferenceXamCache.Inst.LockFrequency;
            set
            {
                PreferenceXamCache.Inst.LockFrequency = (MobileWeb.LockFrequency)value;
            }
        }

        /// <summary>
        /// Builds a new list of every LockFrequency value on each read.
        /// </summary>
        public List<LockFrequency> ListLockFrequencySource => typeof(LockFrequency).GetEnumValues().Cast<LockFrequency>().ToList();

        public string BioAuthText => $@"Use {Injection.Resolve<IBioAuthentication>().GetBioAuthDescription()}";

        [ODBindableProperty(nameof(CanUserRegisterForBioAuth))]
        public bool IsBioAuthSupported
        {
            // Defaults to true until OnPagePushed queries the device.
            get => GetBindableProperty(() => IsBioAuthSupported, true);
            set => SetBindableProperty(()=>IsBioAuthSupported, value);

        }

        /// <summary>
        /// Biometric registration is offered only when the PIN is off and the device supports
        /// biometrics.
        /// </summary>
        public bool CanUserRegisterForBioAuth => !IsPinEnabled && IsBioAuthSupported;
    }
}
