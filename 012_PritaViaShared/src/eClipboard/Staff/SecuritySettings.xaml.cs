/*
 * Code-behind for a XAML view; its constructor only loads the compiled markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SecuritySettings : ContentViewBase {

		public SecuritySettings () {
			// Builds the XAML-declared controls, so named elements stay null until this runs.
			InitializeComponent ();
		}
	}
}
