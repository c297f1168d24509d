/*
 * A sheet view whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HeaderSheet :SheetViewBase {
		public HeaderSheet() {
			// Builds the XAML-declared children; without this call the sheet shows nothing.
			InitializeComponent();
		}
	}
}
