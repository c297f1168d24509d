/*
 * A view model for a modal login popup whose visible fields (user name, password, PIN, PIN
 * confirmation) depend on the popup type fixed at construction. Entered values live in the base
 * class's bindable-property store. OkayCommand shows a loading page and runs an optional
 * caller-supplied validation delegate on the four entered strings. It then records Ok in
 * messageBoxResult and pops the modal. CancelCommand records Cancel and pops without validating.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;


using Xamarin.Forms;

namespace PritaVia.Base
{
    public class LoginPopupVM : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Receives UserName, Password, Pin and PinConfirm in that order; when null, OkayCommand
        /// closes with Ok without any check.
        /// </summary>
        Func<string, string, string, string, Task<bool>> OkayValidation;
        #endregion

        #region Properties
        public LoginPopupTypeEnum LoginPopUpType { get; set; }
        public MessageBoxResult messageBoxResult { get; set; }
        public string HeaderText 
        {
            get { return GetBindableProperty(() => HeaderText, ""); }
            set { SetBindableProperty(() => HeaderText, value); }
        }
        public string VerifyText 
        {
            get { return GetBindableProperty(() => VerifyText, ""); }
            set { SetBindableProperty(() => VerifyText, value); }
        }
        public string UserName
        {
            get { return GetBindableProperty(() => UserName, ""); }
            set { SetBindableProperty(() => UserName, value); }
        }
        public string Password
        {
            get { return GetBindableProperty(() => Password, ""); }
            set { SetBindableProperty(() => Password, value); }
        }
        public string Pin
        {
            get { return GetBindableProperty(() => Pin, ""); }
            set { SetBindableProperty(() => Pin, value); }
        }
        public string PinConfirm
        {
            get { return GetBindableProperty(() => PinConfirm, ""); }
            set { SetBindableProperty(() => PinConfirm, value); }
        }
        public int PinLength
        {
            get { return GetBindableProperty(() => PinLength, 0); }
            set { SetBindableProperty(() => PinLength, value); }
        }
        public int PinAttempts
        {
            // Reads 5 until some value is stored.
            get { return GetBindableProperty(() => PinAttempts, 5); }
            set { SetBindableProperty(() => PinAttempts, value); }
        }
        public string ErrorMessage
        {
            get { return GetBindableProperty(() => ErrorMessage, ""); }
            set { SetBindableProperty(() => ErrorMessage, value); }
        }
        /// <summary>
        /// Login shows user name and password, CreatePin shows password, PIN and confirmation, and
        /// PIN shows only the PIN field, all derived from LoginPopUpType alone.
        /// </summary>
        public bool IsUserFieldVisible
        {
            get { return LoginPopUpType == LoginPopupTypeEnum.Login;  }
        }
        public bool IsPinFieldVisible
        {
            get { return LoginPopUpType == LoginPopupTypeEnum.CreatePin  || LoginPopUpType == LoginPopupTypeEnum.PIN;  }
        }
        public bool IsPasswordFieldVisible
        {
            get { return LoginPopUpType == LoginPopupTypeEnum.Login || LoginPopUpType == LoginPopupTypeEnum.CreatePin; }
        }
        public bool IsPinConfirmVisible
        {
            get { return LoginPopUpType == LoginPopupTypeEnum.CreatePin;  }
        }
        /// <summary>
        /// Holds the delegate's last answer; stays false when no delegate is given, and a throwing
        /// delegate leaves the previous value in place.
        /// </summary>
        public bool isValidated = false;
        #endregion

        #region Constructors
        /// <summary>
        /// Empty strings and zero PIN length are the defaults, so a bare Login popup needs only the
        /// type.
        /// </summary>
        public LoginPopupVM(LoginPopupTypeEnum loginType, string headerText="", string butVerifyText="", Func<string, string, string, string, Task<bool>> okayValidationCommand = null, int pinLength = 0)
        {
            LoginPopUpType = loginType;
            OkayValidation = okayValidationCommand;
            PinLength = pinLength;
            HeaderText = headerText;
            VerifyText = butVerifyText;
            
            
        }
        #endregion

        #region Commands
        public IAsyncCommand OkayCommand
        {
            get
            {
                return SetCommandReentranceBlockAsync(() => OkayCommand, async () =>
                {
                    // The loading page is shown before validation and must be hidden on both the
                    // failure and success exits below.
                    await ShowLoadingPage("Logging user in...");

                    if (OkayValidation != null)
                    {
                        try
                        {
                            // A false answer is only stored here; it does not stop the popup from
                            // closing with Ok.
                            isValidated = await OkayValidation.Invoke(UserName, Password, Pin, PinConfirm);
                        }
                        catch (Exception ex)
                        {
                            // The exception text becomes the visible error, and returning keeps
                            // the modal open with messageBoxResult untouched so the user can
                            // correct input and press again.
                            ErrorMessage = ex.Message;
                            await HideLoadingPage();
                            return;

                        }
                    }

                    // Set before popping so the result is in place by the time the modal is gone.
                    messageBoxResult = MessageBoxResult.Ok;
                    await HideLoadingPage();
                    await NavigationManager.Inst.PopModalAsync();
                });
            }
           
        }
        public IAsyncCommand CancelCommand
        {
            get
            {
                return SetCommandReentranceBlockAsync(() => CancelCommand, async () =>
                {
                    // Cancel skips the loading page and validation entirely, leaving isValidated
                    // as it was.
                    messageBoxResult = MessageBoxResult.Cancel;
                    await NavigationManager.Inst.PopModalAsync();
                });
            }

        }

        #endregion
    }
}
