using PritaVia.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MWLoginPage : PageBase
	{
		/// <summary>
		/// isReauthentication is true when a password is needed from the user, but a log in is not needed (i.e. timeout).
		/// </summary>
		public MWLoginPage(bool isReauthentication = false)
		{
			InitializeComponent();
			this.BindingContext = new MWLoginVM(isReauthentication);
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true swallows the hardware back button, so the user can't leave the
			// sign-in screen that way.
			return true;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			Device.StartTimer(TimeSpan.FromMilliseconds(250), () => {
				// Runs once, 250 ms after appearing, so layout has given the entries widths; a
				// hidden entry has zero width. Password gets focus only when the user name is
				// hidden, otherwise the PIN does.
				if(_entryUserName.Width <= 0 && _entryPassword.Width > 0)
				{
					_entryPassword.Focus();
				}
				else if(_entryPin.Width > 0)
				{
					_entryPin.Focus();
				}
				return false;
			});
		}

	}
}
