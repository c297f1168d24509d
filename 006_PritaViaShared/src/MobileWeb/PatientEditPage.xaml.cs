/*
 * Shows a compiled XAML page whose controls bind to a PatientEditVM built around the given
 * patient.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

namespace PritaVia.Shared.MobileWeb {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientEditPage : PageBase {
		public PatientEditPage (RenneRen.PatientX patient) {
			InitializeComponent ();
			// Set after InitializeComponent, once the XAML-defined controls exist to inherit this
			// context.
			this.BindingContext = new PatientEditVM(patient);
		}
	}
}
