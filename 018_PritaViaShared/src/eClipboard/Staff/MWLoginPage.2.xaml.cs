using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MWLoginPage:PageBase
	{
		public MWLoginPage(bool isReauthentication=false)
		{
			InitializeComponent();
			BindingContext=new MWLoginVM(isReauthentication);
		}

		protected override bool OnBackButtonPressed()
		{
			//This disables the back button (hardware and software) so the user doesn't bypass the login page.
			return true;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// The timer callback runs once because it returns false. Widths stand in for
			// visibility: a hidden entry has no width, so a zero-width user name means the locked,
			// reauthentication layout.
			Device.StartTimer(TimeSpan.FromMilliseconds(250),delegate() //We need to delay setting focus because of platform rendering issues
			{
				// Password gets focus only when the user name is hidden and the password shown;
				// otherwise the PIN entry is tried.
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
