/*
 * Compiled-XAML page that builds its controls, then binds them to the schedule view model passed
 * in.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPlanModuleSchedulePage : PageBase {

		public PaymentPlanModuleSchedulePage(PaymentPlanModuleScheduleVM vm) {
			InitializeComponent();
			// Bindings declared in the XAML resolve against this view model once it is assigned.
			BindingContext = vm;
		}

	}
}
