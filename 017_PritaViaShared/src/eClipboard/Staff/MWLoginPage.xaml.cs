using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MWLoginPage : PageBase
	{
		public MWLoginPage(bool isReauthentication = false)
		{
			InitializeComponent();
			BindingContext = new MWLoginVM(isReauthentication);
		}

		/// <summary>
		/// Returning true swallows back, so the lock screen can't be bypassed.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			//DO NOTHING AND DO NOT CALL BASE
			return true;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			//Fixes quirk with the Essentials Authenticate fingerprint security prompt foes not dismissing the keyboard.
			Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
			{
				// A zero width means the entry is collapsed by its binding: no user name field
				// means reauthentication, so focus goes to password when shown, otherwise to the
				// PIN.
				if(_entryUserName.Width <= 0 && _entryPassword.Width > 0)
				{
					_entryPassword.Focus();
				}
				else if(_entryPin.Width > 0)
				{
					_entryPin.Focus();
				}
				// Returning false runs this once.
				return false;
			});
		}
	}
}
