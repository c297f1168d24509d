/*
 * Code-behind for a Xamarin.Forms view whose XAML layout is compiled at build time.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TreatmentPlanList : ContentViewBase {
		public TreatmentPlanList() {
			// Builds the XAML-declared controls, so it must run before they are used.
			InitializeComponent();
		}
	}
}
