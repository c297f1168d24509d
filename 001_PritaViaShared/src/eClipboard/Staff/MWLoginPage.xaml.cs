using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using WeldaNex;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MWLoginPage : PageBase {
		public MWLoginPage(bool isReauthentication = false) {
			InitializeComponent();
			BindingContext = new MWLoginVM(isReauthentication);
		}

		///<summary>Override so that back button can not be pressed.</summary>
		protected override bool OnBackButtonPressed() {
			// Returning true reports the press as handled, so Android's back button never leaves
			// the sign-in or unlock screen.
			return true;
		}

		protected override void OnAppearing() {
			base.OnAppearing();
			//This timer makes sure the page is visable and can take focus.
			Device.StartTimer(TimeSpan.FromMilliseconds(250), () => {
				// A zero width means the entry is hidden: no user name field means the unlock
				// screen, so focus the password box when it shows, else the PIN box.
				if(_entryUserName.Width<=0 && _entryPassword.Width>0) {
					_entryPassword.Focus();
				}
				else if(_entryPin.Width>0) {
					_entryPin.Focus();
				}
				return false; //True makes the timer continue, false runs just once.
			});
		}
	}
}
