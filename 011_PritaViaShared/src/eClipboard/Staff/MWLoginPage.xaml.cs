/*
 * Staff login page whose view model gets the reauthentication flag; back is blocked, and shortly
 * after appearing the password or PIN entry gets focus.
 */
using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MWLoginPage : PageBase
	{
		public MWLoginPage(bool isReauthentication=false)
		{
			InitializeComponent();
			BindingContext=new MWLoginVM(isReauthentication);
		}

		protected override bool OnBackButtonPressed() {
			// Returning true consumes the back press, so the page cannot be left this way.
			return true;
		}

		protected override void OnAppearing(){
			base.OnAppearing();
			//Focus on appropriate control after 250ms since it doesn't work immediately.
			Device.StartTimer(TimeSpan.FromMilliseconds(250),() => {
				// A width of zero or less counts as a hidden or unlaid entry.
				if(_entryUserName.Width<=0 && _entryPassword.Width>0){
					//Password only
					_entryPassword.Focus();
				}
				else if(_entryPin.Width>0){
					_entryPin.Focus();
				}
				// False stops the timer, so focusing runs once.
				return false;
			});
		}
	}
}
