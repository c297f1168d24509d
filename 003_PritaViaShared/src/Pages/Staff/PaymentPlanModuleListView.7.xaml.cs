using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPlanModuleListView : ContentViewBase {
		/// <summary>
		/// BindingContext must be the payment plan collection, since the XAML lists it directly.
		/// </summary>
		public PaymentPlanModuleListView() {
			InitializeComponent();
		}
	}
}
