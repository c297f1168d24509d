using System;
using PritaVia.Base;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MWLoginPage:PageBase {
		public MWLoginPage(bool isReauthentication=false) {
			InitializeComponent();
			BindingContext=new MWLoginVM(isReauthentication);
		}

		protected override bool OnBackButtonPressed() {
			//ignore the back button
			return true;
		}

		protected override void OnAppearing() {
			base.OnAppearing();
			//Make sure the password or PIN field is focused if possible
			Device.StartTimer(TimeSpan.FromMilliseconds(250),() => {
				// Hidden entries are never laid out, so their Width stays at or below zero; the
				// width test tells which fields are showing.
				if(_entryUserName.Width<=0 && _entryPassword.Width>0) {
					//we have a reauthenticaton situation and password authentication is enabled.
					_entryPassword.Focus();
				}
				else if(_entryPin.Width>0) {
					//focus on the PIN textbox since it is likely the most common auth method
					_entryPin.Focus();
				}
				// Returning false stops the timer, so focus is set only once.
				return false;
			});
		}
	}
}
