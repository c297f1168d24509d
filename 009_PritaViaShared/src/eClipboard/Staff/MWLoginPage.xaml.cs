using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace PritaVia.Shared.eClipboard.Staff {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MWLoginPage : PageBase {
        public MWLoginPage(bool isReauthentication=false) : base() {
            InitializeComponent();
            this.BindingContext = new MWLoginVM(isReauthentication);
        }

        /// <summary>
        /// Returning true swallows the hardware back button, so the login page cannot be left this
        /// way.
        /// </summary>
        protected override bool OnBackButtonPressed() {
            return true;


        }


        protected override void OnAppearing() {
            
            base.OnAppearing();
            //this is the best option I could do tomake it where the field would be focused when we open this page.
            Device.StartTimer(TimeSpan.FromMilliseconds(250), () => {
                // A zero-width user name field means reauthentication hid it, so focus the
                // password field if it is shown.
                if(_entryUserName.Width <= 0 && _entryPassword.Width > 0) {
                    _entryPassword.Focus();
                } else if(_entryPin.Width > 0) {
                    _entryPin.Focus();
                } 
                return false;
            });
            
        }

    }
}
