/*
 * Code-behind for a XAML-compiled view whose constructor loads its markup.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PharmacyView : ContentViewBase {
		public PharmacyView() {
			// Builds the XAML-defined elements, which stay null until this runs.
			InitializeComponent();
		}
	}
}
