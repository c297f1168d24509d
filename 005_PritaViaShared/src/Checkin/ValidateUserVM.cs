/*
 * Backs a popup that asks for a username and password before check-in. OkCommand clears any
 * earlier error and runs Validate, then asks the server through UserAlvoRoDto whether the
 * credentials are valid. On success it sets Result to Ok and pops the popup. CancelCommand sets
 * Cancel and pops it, so Result records which command closed the popup.
 */
using PritaVia.Base;
using RenneRen;
using System;

namespace PritaVia.Shared.Checkin
{
    public class ValidateUserVM:ViewModelBase
    {
        public string Username { get { return GetBindableProperty(() => Username); } set { SetBindableProperty(() => Username, value); } }
        public string Password { get { return GetBindableProperty(() => Password, ""); } set { SetBindableProperty(() => Password, value); } }
        public IAsyncCommand OkCommand { get { return SetCommandReentranceBlockAsync(() => OkCommand, async () => {
            SetError("", null);
            if (!Validate()) {
                return;
            }

            try
            {
                if (!await UserAlvoRoDto.ValidateUserForCheckin_19_2_1(Username, Password))
                {
                    // A false answer becomes a XamException, so the handler below shows its
                    // message in the same way as a XamException raised by the call itself.
                    throw new XamException("Invalid Username or password.");
                }
            }
            catch (XamException e)
            {
                SetError(e.Message, null);
                return;
            }
            catch (Exception e)
            {
                // Any other exception is shown as a likely connection problem, and its own message
                // is dropped.
                SetError("An error occurred. Check that your device is connected to the Internet.", null);
                return;
            }

            Result = MessageBoxResult.Ok;
            await NavigationManager.Inst.PopPopupAsync();

        });
        } }
        public IAsyncCommand CancelCommand { get { return SetCommandReentranceBlockAsync(() => CancelCommand, async () => {
            Result = MessageBoxResult.Cancel;
            await NavigationManager.Inst.PopPopupAsync();
        });
        } }

        /// <summary>
        /// Starts as Cancel and becomes Ok only after the server accepts the credentials.
        /// </summary>
        public MessageBoxResult Result = MessageBoxResult.Cancel;
    }
}
