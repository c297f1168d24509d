/*
 * Binds the login popup page to its view model and keeps its entry to text that int.TryParse
 * accepts. In PIN mode, reaching the view model's PIN length starts the okay command.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Runtime.CompilerServices;


namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPopupView : PageBase
    {
        LoginPopupVM _loginPopupVM;

        public LoginPopupView(LoginPopupVM vm)
        {

            InitializeComponent();

            this.BindingContext = vm;
            _loginPopupVM = vm;

        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ( !String.IsNullOrEmpty(e.NewTextValue))
            {

                int result;
                var intResult = int.TryParse(e.NewTextValue, out result);

                // -- only allow int
                if (!intResult)
                {
                    // -- only number as passcode
                    ((Entry)sender).Text = e.OldTextValue;
                }

                // Length is checked after any revert, so with PinLength 4, typing "1234" submits
                // while "123a" is reset to "123" and does not; PinLength 0 disables auto submit.
                if (_loginPopupVM.LoginPopUpType == LoginPopupTypeEnum.PIN)
                {
                    //--  auto submit
                    if (_loginPopupVM.PinLength != 0 && ((Entry)sender).Text.Length == _loginPopupVM.PinLength)
                    {
                        // The task is kept but not awaited, so the handler returns at once.
                        var dummy = _loginPopupVM.OkayCommand.ExecuteAsync();
                    }
                }


            }
        }
    }


}
