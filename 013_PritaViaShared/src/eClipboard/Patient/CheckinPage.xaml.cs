/*
 * Check-in page with no logic of its own; its layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckinPage : PageBase {
		public CheckinPage () {
			// Builds the XAML-declared controls, so named elements stay null until this call.
			InitializeComponent();
		}
	}
}
