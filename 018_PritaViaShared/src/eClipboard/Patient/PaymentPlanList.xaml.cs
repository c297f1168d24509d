/*
 * Code-behind for a XAML view compiled at build time; construction loads its markup.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPlanList : ContentViewBase {
		public PaymentPlanList() {
			// Builds the controls declared in the XAML, so they exist before any use.
			InitializeComponent();
		}
	}
}
