using System;
using Xamarin.Forms;
using PritaVia.Base;
using System.Diagnostics.Contracts;
using Xamarin.Forms.Xaml;
using PritaVia.Base.Model;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MWLoginPage : PageBase
	{
		/// <summary>
		/// Passing true builds the unlock screen, which hides the user name entry.
		/// </summary>
		public MWLoginPage (bool isReauthentication = false)
		{
			InitializeComponent();
            BindingContext = new MWLoginVM(isReauthentication);
        }

        #region Life Cycle
        protected override bool OnBackButtonPressed()
        {
            //Intercept Back Button so that Softkeyboard doesn't close.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Device.StartTimer(TimeSpan.FromMilliseconds(250),()=> {

                // When the user name entry has no width (hidden during reauthentication) but the
                // password entry is laid out, focus goes to the password and the timer stops.
                if (_entryUserName.Width <= 0 && _entryPassword.Width > 0)
                {
                    _entryPassword.Focus();
                    return false;
                }

                //Get Focus onto PIN for faster login
                //Have to delay force focus as it was giving up on some iOS Devices.
                if(_entryPin.Width > 0)
                {
                    _entryPin.Focus();
                }
                // Returning false runs the timer only once.
                return false;
            });
        }
        
        #endregion
    }
}
