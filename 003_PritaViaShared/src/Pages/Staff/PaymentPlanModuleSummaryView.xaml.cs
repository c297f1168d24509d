/*
 * Code-behind for a compiled XAML content view whose constructor only loads the markup-defined
 * layout.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPlanModuleSummaryView : ContentViewBase {
		public PaymentPlanModuleSummaryView() {
			// Builds the controls declared in the matching XAML; without this call the view stays
			// empty.
			InitializeComponent();
		}
	}
}
