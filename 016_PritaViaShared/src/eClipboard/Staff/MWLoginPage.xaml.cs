/*
 * Shows a login page bound to a view model built with the reauthentication flag, blocks back
 * navigation, and focuses a visible entry after appearing.
 */
using System;
using Xamarin.Forms;
using xCodeBaseStandard;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff {
	public partial class MWLoginPage : PageBase {
		public MWLoginPage(bool isReauthentication=false) {
			InitializeComponent();
			BindingContext=new MWLoginVM(isReauthentication);
		}

		/// <summary>
		/// Returning true cancels back navigation.
		/// </summary>
		protected override bool OnBackButtonPressed() {
			return true;
		}

		protected override void OnAppearing() {
			base.OnAppearing();
			// Runs once after 250 ms, since it returns false.
			Device.StartTimer(TimeSpan.FromMilliseconds(250),() => {
				// A zero width means the user name entry isn't shown, so the password gets focus.
				if(_entryUserName.Width <= 0 && _entryPassword.Width > 0) {
					_entryPassword.Focus();
				}
				else if(_entryPin.Width > 0) {
					_entryPin.Focus();
				}
				return false;
			});
		}
	}
}
