/*
 * Constructs the XAML-compiled page by loading its markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase {
		public PatientPaymentPage() {
			// Named XAML elements stay unset until this call runs.
			InitializeComponent();
		}
	}
}
