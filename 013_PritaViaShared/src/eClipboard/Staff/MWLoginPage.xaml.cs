/*
 * Shows a login screen bound to a new view model that receives the reauthentication flag, blocks
 * the back button, and shortly after appearing focuses the password or PIN entry.
 */
using PritaVia.Base;

using System;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class MWLoginPage : PritaVia.Base.PageBase
	{
		public MWLoginPage (bool isReauthentication = false)
		{
			InitializeComponent ();

			BindingContext = new MWLoginVM (isReauthentication);
		}

		protected override bool OnBackButtonPressed()
		{
			//Return true to disable back button.
			return true;
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing ();

			// The 250 ms delay lets layout assign widths first; returning false runs the callback
			// once.
			Device.StartTimer( TimeSpan.FromMilliseconds( 250 ), () => {
				// A width of zero or less counts as the field not being shown.
				if( _entryUserName.Width <= 0 && _entryPassword.Width > 0) {
					_entryPassword.Focus();
				}
				else if( _entryPin.Width > 0) {
					_entryPin.Focus();
				}
				return false;
			});
		}
	}
}
