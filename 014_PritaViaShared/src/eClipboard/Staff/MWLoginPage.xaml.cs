using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff 
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MWLoginPage : PageBase 
	{
		public MWLoginPage(bool isReauthentication=false) 
		{
			InitializeComponent();
			// The view model is created per page, so the reauthentication flag is fixed for this
			// page's lifetime.
			BindingContext=new MWLoginVM(isReauthentication);
		}

		/// <summary>
		/// Returning true marks the back press as handled, so the page is never popped.
		/// </summary>
		protected override bool OnBackButtonPressed() {
			//Want to disable back button here since the user should use the Logout button instead.
			return true;
		}

		protected override void OnAppearing() {
			base.OnAppearing();
			//Wait for the xaml view to render.
			Device.StartTimer(TimeSpan.FromMilliseconds(250),() => {
				//We need to check width because it's possible for us to be reauthenticating. Meaning that this field is not visible.
				//When we try to focus an element that is not visible the app crashes.
				if(_entryUserName.Width <= 0 && _entryPassword.Width > 0) {
					_entryPassword.Focus();
				}
				else if(_entryPin.Width > 0) {
					_entryPin.Focus();
				}
				// Returning false runs the timer callback only once, so focus is attempted a
				// single time after the 250 ms delay rather than repeating.
				return false;
			});
		}
	}
}
