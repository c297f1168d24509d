/*
 * Builds a page's XAML-defined layout and binds its controls to the edit-plan view model supplied
 * by the caller.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff {
		[XamlCompilation(XamlCompilationOptions.Compile)]
		public partial class TreatPlanModuleEditPlanPage : PageBase {
			public TreatPlanModuleEditPlanPage(TreatPlanModuleEditPlanVM vm) {
				InitializeComponent();
				// Bindings declared in the XAML resolve against this view model, which child
				// elements inherit.
				this.BindingContext = vm;
			}
		}
}
