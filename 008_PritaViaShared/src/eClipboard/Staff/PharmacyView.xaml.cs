/*
 * A Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PharmacyView : ContentViewBase {

		public PharmacyView() {
			// Builds the XAML layout; named elements stay null before this call.
			InitializeComponent();
		}
	}
}
