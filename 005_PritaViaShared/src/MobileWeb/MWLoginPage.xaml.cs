using PritaVia.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace PritaVia.Shared.MobileWeb {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MWLoginPage:PageBase {

		/// <summary>
		/// Reauthentication hides the user name box, and the view model decides which of PIN or
		/// password shows.
		/// </summary>
		public MWLoginPage(bool isReauthentication=false){
			InitializeComponent();
			BindingContext=new MWLoginVM(isReauthentication);
		}

		///<summary>ALWAYS intercepts!</summary>
		protected override bool OnBackButtonPressed() {
			return true;//User cannot go back.
		}
		protected override void OnAppearing() {
			base.OnAppearing();
			// The 250 ms delay lets layout finish first; before that, widths are not yet measured
			// and focus checks would fail. Returning false runs the timer once.
			Device.StartTimer(new TimeSpan(0,0,0,0,250),() =>{
				//because this page is used for both the first login and for any reauthentication,
				//the focus has to be placed wherever the first input box is.
				if(_entryUserName.Width<=0 && _entryPassword.Width>0) {//User name is hidden, so first input box is _entryPassword
					_entryPassword.Focus();
				}
				else if(_entryPin.Width>0) {
					_entryPin.Focus();
				}
				return false;
			});
		}
	}
}
