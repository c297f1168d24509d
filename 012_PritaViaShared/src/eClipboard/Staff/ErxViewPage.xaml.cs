/*
 * Xamarin.Forms page whose XAML bindings read from a view model built for the given patient.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ErxViewPage : PageBase {
		public ErxViewPage(RenneRen.PatientX patient) {
			InitializeComponent ();
			// Each page instance gets its own view model for that patient.
			BindingContext = new ErxViewVM(patient);
		}
	}
}
