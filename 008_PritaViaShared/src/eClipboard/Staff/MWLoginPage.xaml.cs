/*
 * Credential-entry page that blocks the back button and, shortly after appearing, focuses
 * whichever entry has been laid out.
 */
using PritaVia.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MWLoginPage:PageBase {
		public MWLoginPage(bool isReauthentication=false) {
			InitializeComponent();
			BindingContext=new MWLoginVM(isReauthentication);
		}

		/// <summary>
		/// Returning true consumes the back press, so the page can't be dismissed this way.
		/// </summary>
		protected override bool OnBackButtonPressed() {
			return true;
		}

		protected override void OnAppearing() {
			base.OnAppearing();
			// The 250 ms delay lets layout assign widths first; zero width is treated as hidden.
			Device.StartTimer(TimeSpan.FromMilliseconds(250),()=>{
				//if the username entry is hidden and the password entry is visible
				if(_entryUserName.Width<=0 && _entryPassword.Width>0) {
					//focus 
					_entryPassword.Focus();
				}
				else if(_entryPin.Width>0) {
					_entryPin.Focus();
				}
				// Returning false stops the timer after one run.
				return false;
			});
		}
	}
}
