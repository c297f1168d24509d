/*
 * Code-behind for a popup page whose constructor only loads its XAML-declared layout.
 */
namespace PritaVia.Shared.Pages.Common {
	using PritaVia.Base;
	using PritaVia.Shared.Controls;
	using PritaVia.Shared.eClipboard.Staff;
	using Xamarin.Essentials;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ReportFilters : PopupPageBase {
		public ReportFilters() {
			// Builds the XAML-declared elements; named controls are unset before this call.
			InitializeComponent();
		}
	}
}
