/*
 * Code-behind for the payment plan view; its constructor only loads the compiled XAML.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPlanView:ContentViewBase {
		public PaymentPlanView() {
			InitializeComponent();
		}
	}
}
