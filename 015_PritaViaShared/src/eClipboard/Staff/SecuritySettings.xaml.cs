/*
 * XAML-compiled content view with no logic beyond loading its markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class SecuritySettings : ContentViewBase
	{
		public SecuritySettings ()
		{
			// Builds the elements declared in the paired XAML before the view is used.
			InitializeComponent ();
		}
	}
}
