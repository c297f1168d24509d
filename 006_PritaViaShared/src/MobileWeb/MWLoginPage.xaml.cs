/*
 * Login screen whose view model gets factories for the following pages; once laid out, focus moves
 * to the password or PIN entry.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using MWLoginVM = PritaVia.Shared.eClipboard.Staff.MWLoginVM;

namespace PritaVia.Shared.MobileWeb {
	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MWLoginPage : PageBase {
		
		public MWLoginPage (bool isReauthentication = false) {
			InitializeComponent ();
			// The master page is built only after the cache and SMS managers finish initializing,
			// in that order.
			BindingContext = new MWLoginVM (isReauthentication) { NewMasterPage = async () => {
				await CacheManager.Inst.Init();
				await SmsManager.Inst.Init();
				return new MWMasterPage();
			}, NewLoginPage = (isReauthentication) => new MWLoginPage(isReauthentication) };
		}
		
		protected override bool OnBackButtonPressed() {
			// Returning true swallows the back button, so the login screen cannot be left this
			// way.
			return true;
		}
		
		protected override void OnAppearing() {
			base.OnAppearing();
			// The delay gives layout time to set entry widths; returning false makes the timer
			// fire once.
			Device.StartTimer(TimeSpan.FromMilliseconds(250),delegate {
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
