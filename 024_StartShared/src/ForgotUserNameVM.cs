/*
 * Runs a user name recovery wizard through the steps email, recovery code and complete. On the
 * email step, Next sends the address to the web service and keeps the whole reply in _result. On
 * the code step, the typed code is checked locally against that stored reply, with no further
 * call, and the recovered user name is taken from it. On the complete step Next closes the modal
 * page. CurRecoveryStatus holds the step and its setter rewrites the Help text; the constructor
 * adds the validation rules and assigns the first step.
 */
using PritaVia.Base;
using RenneRen;
using System;
using WeldaNex;
using System.Threading.Tasks;
using System.Linq;

namespace Start.Shared
{
    public class ForgotUserNameVM : PritaVia.Base.ViewModelBase
    {
        private ValidatableString _email = new ValidatableString();
        private ValidatableString _recoveryCode = new ValidatableString();
        /// <summary>
        /// Set directly, this field raises no change notice; the UserNameRecovered property does.
        /// </summary>
        public string _userNameRecovered = "";

        private UserNameRecoveryStatus _recoveryStatus = UserNameRecoveryStatus.Email;
        /// <summary>
        /// Null until the email step gets a reply; the code step treats null as a wrong code.
        /// </summary>
        private Hq2FactorResultX _result = null;

        public string Email
        {
            get
            {
                return _email.Value;
            }
            set
            {
                _email.Value = value;
                RaisePropertyChanged(() => Email);
            }
        }

        public string RecoveryCode
        {
            get
            {
                return _recoveryCode.Value;
            }
            set
            {
                _recoveryCode.Value = value;
                RaisePropertyChanged(() => RecoveryCode);
            }
        }

        public string UserNameRecovered
        {
            get
            {
                return _userNameRecovered;
            }
            set
            {
                _userNameRecovered = value;
                RaisePropertyChanged(() => UserNameRecovered);
            }
        }

        public UserNameRecoveryStatus CurRecoveryStatus
        {
            get
            {
                return _recoveryStatus;
            }
            set
            {
                _recoveryStatus = value;

                var headerText = "";
                switch (_recoveryStatus)
                {
                    case UserNameRecoveryStatus.Email:
                        headerText = $"Enter the email address that you previously entered in the Signup Portal." +Environment.NewLine +
                            "You will receive an email to this address containing a Recovery Code. Enter that code here.";
                        break;
                    case UserNameRecoveryStatus.RecoveryCode:
                        headerText = $"You should receive a recovery code at the email that you provided." + Environment.NewLine +
                            "Enter that code here.";
                        break;
                    case UserNameRecoveryStatus.Complete:
                        headerText = $"Click 'Apply' to recover this User Name and return to the login page.";
                        break;
                }
                if(!string.IsNullOrEmpty(headerText))
                {
                    headerText += Environment.NewLine + Environment.NewLine;
                }
                // Every step's Help ends with this support line, after a blank line when the step
                // has its own text.
                headerText += $"Unable to recover your User Name? Please visit the Signup Portal or call support.";
                Help = headerText;

                RaisePropertyChanged(() => CurRecoveryStatus);
            }
        }

        public override string Header => "Recover User Name";

        public IAsyncCommand NextCommand
        {
            get
            {
                return SetCommandReentranceBlockAsync(() => NextCommand, () => Next());
            }
        }

        public IAsyncCommand DismissCommand
        {
            get
            {
                return SetCommandReentranceBlockAsync(() => DismissCommand, async () =>
                {
                    await NavigationManager.Inst.PopModalAsync();
                });
            }
        }

        public ForgotUserNameVM() : base()
        {
            _email.Validations.Add(new IsNotNullOrEmptyRule("Email is required"));
            _recoveryCode.Validations.Add(new IsNotNullOrEmptyRule("Recovery Code is required"));

            // Assigning the status runs its setter, which writes the Help text for the email step.
            CurRecoveryStatus = UserNameRecoveryStatus.Email;
        }

        /// <summary>
        /// Checks only that the current step's field is non-empty; the complete step always passes.
        /// </summary>
        private bool ValidateUI()
        {
            _email.Errors.Clear();
            _recoveryCode.Errors.Clear();

            bool isValid = false;
            try
            {
                switch (CurRecoveryStatus)
                {
                    case UserNameRecoveryStatus.Email:
                        isValid = _email.Validate();
                        return isValid;
                    case UserNameRecoveryStatus.RecoveryCode:
                        isValid = _recoveryCode.Validate();
                        return isValid;
                }

                isValid = true;
                return isValid;
            }
            finally
            {
                // Errors is rebuilt on every call, even after the returns inside the switch, so
                // stale messages do not linger.
                this.Errors = _email.Errors
                                .Concat(_recoveryCode.Errors)
                                .ToList();
                RaisePropertyChanged(() => Errors);
            }
        }

        private async Task Next()
        {
            if (!ValidateUI())
            {
                return;
            }

            // No loading page is shown on the code and complete steps, since they make no service
            // call.
            switch (CurRecoveryStatus)
            {
                case UserNameRecoveryStatus.Email:
                    await ShowLoadingPage("Loading...");
                    Hq2FactorRequestX request = new Hq2FactorRequestX()
                    {
                        Email = this.Email,
                    };
                    try
                    {
                        // A failed connection becomes an invalid result with a message, so the
                        // loading page is still hidden below.
                        _result = await(new WebServiceMainHQ()).PritaViaTwoFactorAuth(request);
                    }
                    catch
                    {
                        _result = new Hq2FactorResultX()
                        {
                            IsValid = false,
                            ErrorText = "Unable to connect to the server. Make sure you have a valid internet connection."
                        };
                    }

                    // On failure the step stays at email and the user can resend; the failed
                    // result is still stored in _result.
                    if (!_result.IsValid)
                    {
                        if (!string.IsNullOrEmpty(_result.ErrorText)) SetError(_result.ErrorText);
                    }
                    else
                    {
                        CurRecoveryStatus = UserNameRecoveryStatus.RecoveryCode;
                    }
                    await HideLoadingPage();
                    break;
                case UserNameRecoveryStatus.RecoveryCode:
                    // The comparison ignores case, so abc123 matches ABC123; a null reply or an
                    // empty code is rejected before comparing.
                    if (_result == null || string.IsNullOrEmpty(this.RecoveryCode) || string.Compare(RecoveryCode, _result.AuthCode, ignoreCase: true) != 0)
                    {
                        SetError("Incorrect recovery code.");
                        return;
                    }
                    // The user name comes from the reply kept since the email step, not from a new
                    // request.
                    UserNameRecovered = _result.UserName;
                    CurRecoveryStatus = UserNameRecoveryStatus.Complete;
                    break;
                case UserNameRecoveryStatus.Complete:
                    // The complete step's Next just closes the modal page; the recovered name
                    // stays in UserNameRecovered.
                    await NavigationManager.Inst.PopModalAsync();
                    return;
            }
        }
    }
}
