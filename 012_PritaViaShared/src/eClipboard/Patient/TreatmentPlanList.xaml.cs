/*
 * Code-behind for a view laid out in XAML, which is compiled at build time.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TreatmentPlanList : ContentViewBase {
		public TreatmentPlanList () {
			// Builds the controls declared in the XAML; without this call the view stays empty.
			InitializeComponent();
		}
	}
}
