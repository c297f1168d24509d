/*
 * Runs a password recovery wizard through the steps user name, delivery method, recovery code, new
 * password and complete. The current step lives in CurRecoveryStatus; its setter rewrites the Help
 * text, and Validate and Next switch on it to pick which fields to check and which request to
 * send. Each successful Next call sends the web service a request that repeats the values gathered
 * in earlier steps, then moves to the next step; a failed call leaves the step unchanged so it can
 * be retried. The delivery-method step has no Next button, so the SMS and Email commands advance
 * it instead.
 */
using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using WeldaNex;
using System.Threading.Tasks;
using System.Linq;

namespace Start.Shared
{
    public class ForgotPasswordVM : PritaVia.Base.ViewModelBase
    {
        private ValidatableString _userName = new ValidatableString();
        private ValidatableString _recoveryCode = new ValidatableString();
        private ValidatableString _password1 = new ValidatableString();
        private ValidatableString _password2 = new ValidatableString();
        /// <summary>
        /// Starts at the user name step, but because the field is set directly, the Help text is
        /// only built when the constructor that takes a user name assigns the status.
        /// </summary>
        private PasswordRecoveryStatus _recoveryStatus = PasswordRecoveryStatus.UserName;
        private string _emailMasked;
        private string _textMasked;

        public string UserName
        {
            get
            {
                return _userName.Value;
            }
            set
            {
                _userName.Value = value;
                RaisePropertyChanged(() => UserName);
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

        public string Password1
        {
            get
            {
                return _password1.Value;
            }
            set
            {
                _password1.Value = value;
                RaisePropertyChanged(() => Password1);
            }
        }

        public string Password2
        {
            get
            {
                return _password2.Value;
            }
            set
            {
                _password2.Value = value;
                RaisePropertyChanged(() => Password2);
            }
        }

        public string EmailMasked
        {
            get
            {
                return _emailMasked;
            }
            set
            {
                // A null or empty value is ignored, so a service reply that carries only one
                // masked contact keeps the other one from an earlier reply.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                _emailMasked = value;
                RaisePropertyChanged(() => EmailMasked);
            }
        }

        public string TextMasked
        {
            get
            {
                return _textMasked;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                _textMasked = value;
                RaisePropertyChanged(() => TextMasked);
            }
        }

        [ODBindableProperty(nameof(DoShowNextButton))]
        public PasswordRecoveryStatus CurRecoveryStatus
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
                    case PasswordRecoveryStatus.UserName:
                        headerText = $"Enter the User Name that you previously created in the Signup Portal.";
                        break;
                    case PasswordRecoveryStatus.NotificationType:
                        headerText = $"Select a delivery method for your recovery code.";
                        break;
                    case PasswordRecoveryStatus.RecoveryCode:
                        headerText = $"You should now receive a recovery code. Enter that code here.";
                        break;
                    case PasswordRecoveryStatus.NewPassword:
                        headerText = $"Please enter and confirm your new password.";
                        break;
                    case PasswordRecoveryStatus.Complete:
                        headerText = $"Your new password is now active.";
                        break;
                }
                // A status with no text of its own leaves only the support line, without the blank
                // line in front.
                if (!string.IsNullOrEmpty(headerText))
                {
                    headerText += Environment.NewLine + Environment.NewLine;
                }
                headerText += $"Unable to recover your Password? Please call support.";
                Help = headerText;

                RaisePropertyChanged(() => CurRecoveryStatus);
            }
        }

        /// <summary>
        /// Hidden only on the delivery-method step, where the SMS and Email commands pick the
        /// method and move on.
        /// </summary>
        public bool DoShowNextButton { get { return (_recoveryStatus != PasswordRecoveryStatus.NotificationType); } }

        public override string Header => "Recover Password";

        public IAsyncCommand NextCommand
        {
            get
            {
                // Passes no method, so on the delivery-method step Validate rejects it with the
                // select-a-method message.
                return SetCommandReentranceBlockAsync(() => NextCommand, () => Next());
            }
        }

        public IAsyncCommand SmsCommand
        {
            get
            {
                // Supplies the SMS method that the delivery-method step requires; EmailCommand
                // does the same with Email.
                return SetCommandReentranceBlockAsync(() => SmsCommand, () => Next(TwoFactorMethod.SMS));
            }
        }

        public IAsyncCommand EmailCommand
        {
            get
            {
                return SetCommandReentranceBlockAsync(() => EmailCommand, () => Next(TwoFactorMethod.Email));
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

        /// <summary>
        /// Adds no validation rules and does not run the status setter; both are done only by the
        /// constructor that takes a user name.
        /// </summary>
        public ForgotPasswordVM() : base()
        {
            
        }

        public ForgotPasswordVM(string username) : this()
        {
            UserName = username;

            // Password2 gets no rule here; Validate still calls its Validate and then compares it
            // with Password1.
            _userName.Validations.Add(new IsNotNullOrEmptyRule("UserName is required"));
            _recoveryCode.Validations.Add(new IsNotNullOrEmptyRule("Recovery Code is required"));
            _password1.Validations.Add(new IsStrongPasswordRule());

            // Assigning the status runs its setter, which builds the Help text for the first step.
            CurRecoveryStatus = PasswordRecoveryStatus.UserName;
        }

        private bool Validate(TwoFactorMethod twoFactorMethod = TwoFactorMethod.None)
        {
            // Errors from a previous attempt are cleared first, so only the current step's
            // messages remain.
            _userName.Errors.Clear();
            _recoveryCode.Errors.Clear();
            _password1.Errors.Clear();
            _password2.Errors.Clear();
            var errorsOverall = new List<string>();

            bool isValid = false;
            try
            {
                // Every return in this switch still passes through the finally block, so Errors is
                // republished on each call; the delivery-method step with a chosen method, and the
                // complete step, fall through to success.
                switch (CurRecoveryStatus)
                {
                    case PasswordRecoveryStatus.UserName:
                        isValid = _userName.Validate();
                        return isValid;
                    case PasswordRecoveryStatus.RecoveryCode:
                        isValid = _recoveryCode.Validate();
                        return isValid;
                    case PasswordRecoveryStatus.NotificationType:
                        if(twoFactorMethod == TwoFactorMethod.None)
                        {
                            errorsOverall.Add("Please select one of the methods.");
                            isValid = false;
                            return isValid;
                        }
                        break;
                    case PasswordRecoveryStatus.NewPassword:
                        if (!_password1.Validate())
                        {
                            isValid = false;
                            return isValid;
                        }
                        if (!_password2.Validate())
                        {
                            isValid = false;
                            return isValid;
                        }
                        // string.Compare is case-sensitive here, so Abc1 and abc1 count as
                        // different passwords.
                        if(string.Compare(Password1,Password2) != 0)
                        {
                            errorsOverall.Add("The passwords do not match.");
                            isValid = false;
                            return isValid;
                        }
                        break;
                }

                isValid = true;
                return isValid;
            }
            finally
            {
                // Messages are listed in a fixed order: user name, recovery code, step-level
                // messages, then the two passwords.
                this.Errors = _userName.Errors
                                .Concat(_recoveryCode.Errors)
                                .Concat(errorsOverall)
                                .Concat(_password1.Errors)
                                .Concat(_password2.Errors)
                                .ToList();
                RaisePropertyChanged(() => Errors);
            }
        }

        private async Task Next(TwoFactorMethod twoFactorMethod = TwoFactorMethod.None)
        {
            if (!Validate(twoFactorMethod))
            {
                return;
            }

            Hq2FactorRequestX request = null;
            // The default case returns before any request is built, so calling Next on the
            // complete step does nothing.
            PasswordRecoveryStatus statusNext = PasswordRecoveryStatus.Complete;
            switch (CurRecoveryStatus)
            {
                case PasswordRecoveryStatus.UserName:
                    request = new Hq2FactorRequestX()
                    {
                        UserName = UserName,
                    };
                    // The loading page is shown inside each case so that the default case, which
                    // sends nothing, never shows it; every path below hides it again.
                    await ShowLoadingPage("Loading...");
                    statusNext = PasswordRecoveryStatus.NotificationType;
                    break;
                case PasswordRecoveryStatus.NotificationType:
                    request = new Hq2FactorRequestX()
                    {
                        UserName = this.UserName,
                        TwoFactorAuthMethod = twoFactorMethod
                    };
                    await ShowLoadingPage("Loading...");
                    statusNext = PasswordRecoveryStatus.RecoveryCode;
                    break;
                case PasswordRecoveryStatus.RecoveryCode:
                    request = new Hq2FactorRequestX()
                    {
                        UserName = this.UserName,
                        TwoFactorAuthCode = this.RecoveryCode
                    };
                    await ShowLoadingPage("Loading...");
                    statusNext = PasswordRecoveryStatus.NewPassword;
                    break;
                case PasswordRecoveryStatus.NewPassword:
                    // The final request repeats the user name and recovery code from earlier steps
                    // alongside the new password.
                    request = new Hq2FactorRequestX()
                    {
                        UserName = this.UserName,
                        TwoFactorAuthCode = this.RecoveryCode,
                        NewPassword = this.Password1
                    };
                    await ShowLoadingPage("Loading...");
                    statusNext = PasswordRecoveryStatus.Complete;
                    break;
                default:
                    statusNext = PasswordRecoveryStatus.Complete;
                    return;
            }
            Hq2FactorResultX result;
            try
            {
                // Any exception from the call becomes an invalid result with a connection message,
                // so the failure path below still reports it and hides the loading page.
                result = await (new WebServiceMainHQ()).PritaViaTwoFactorAuth(request);
            }
            catch
            {
                result = new Hq2FactorResultX()
                {
                    IsValid = false,
                    ErrorText = "Unable to connect to the server. Make sure you have a valid internet connection."
                };
            }

            // The step is not advanced on failure, so pressing Next again retries the same
            // request; an invalid reply without text shows no error.
            if (!result.IsValid)
            {
                if (!string.IsNullOrEmpty(result.ErrorText)) SetError(result.ErrorText);
                await HideLoadingPage();
                return;
            }

            // Both masked values are copied when either is present; the setters skip the empty
            // one.
            if(!string.IsNullOrEmpty(result.EmailMasked) || !string.IsNullOrEmpty(result.PhoneNumberMasked))
            {
                EmailMasked = result.EmailMasked;
                TextMasked = result.PhoneNumberMasked;
            }

            // The step changes before the loading page is hidden, so the new Help text is in place
            // when it disappears.
            CurRecoveryStatus = statusNext;
            await HideLoadingPage();

            // Complete is reached only after the new password request succeeds, and the modal
            // closes then.
            if(CurRecoveryStatus == PasswordRecoveryStatus.Complete)
            {
                await NavigationManager.Inst.PopModalAsync();
            }
        }
    }
}
