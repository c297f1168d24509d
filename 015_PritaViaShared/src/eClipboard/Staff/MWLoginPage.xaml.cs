using PritaVia.Base;
using PritaVia.Base.Staff;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MWLoginPage : PageBase
	{
		public MWLoginPage (bool isReauthentication=false)
		{
			InitializeComponent ();
			BindingContext=new MWLoginVM(isReauthentication);
		}

		/// <summary>
		/// Returning true consumes the back press, so the login page can't be left without signing
		/// in.
		/// </summary>
		protected override bool OnBackButtonPressed() {
			return true;//Setting to true to disable the back button. It does nothing otherwise for the MobileWeb login page.
		}

		protected override void OnAppearing() {
			base.OnAppearing();
			// Width is 0 for a view hidden by its IsVisible binding, so the widths show which
			// entries are on screen once layout has run; Focus on a collapsed entry would not
			// take.
			Device.StartTimer(TimeSpan.FromMilliseconds(250),() => {//There is a delay when the page initializes for the _entryUserName and _entryPassword
				if(	_entryUserName.Width<=0
					&& _entryPassword.Width>0)
				{
					_entryPassword.Focus();
				}
				else if(_entryPin.Width>0) {
					_entryPin.Focus();
				}
				// Returning false stops the timer after this single run.
				return false;
			});
		}
	}
}
