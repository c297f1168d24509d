/*
 * Code-behind for a view compiled from XAML at build time; its constructor just loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Base.Localization;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TreatmentPlanList : ContentViewBase {
		public TreatmentPlanList() {
			// Builds the child elements declared in the XAML, so they exist once construction
			// ends.
			InitializeComponent();
		}
	}
}
