using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	//Each entry needs an ID so we can focus them in the code behind.
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MWLoginPage : Base.PageBase {
		///<summary>isReauthentication will be true if the user has been logged in previously and needs to re-authenticate.
		///If they are logged in and biometric options exist, this will move the page into biometric mode.</summary>
		public MWLoginPage(bool isReauthentication=false) : base() {
			InitializeComponent();
			BindingContext=new MWLoginVM(isReauthentication);
		}

		/// <summary>
		/// Returning true consumes the hardware back press, so the sign-in or unlock screen cannot
		/// be dismissed by going back; leaving is through login or Logout only.
		/// </summary>
		protected override bool OnBackButtonPressed() {
			return true;
		}

		protected override void OnAppearing() {
			base.OnAppearing();
			//There is an inherit race condition with the OnAppearing() method being called but the padding being animated, so the entry fields do not appear.
			//Focusing on them too soon will cause the entry fields to stay focused but not show.
			//So we pulse and check widths to focus on the correct entry field.
			Device.StartTimer(TimeSpan.FromMilliseconds(250),() => {
				// A zero user-name width with a visible password means the user-name row is
				// hidden, so password gets focus; otherwise a laid-out PIN entry does.
				if(this._entryUserName.Width<=0 && this._entryPassword.Width>0) {
					this._entryPassword.Focus();
				} else if(this._entryPin.Width>0) {
					this._entryPin.Focus();
				}
				// False stops the timer, so this check runs once, 250 ms after appearing.
				return false;
			});
		}
	}
}
