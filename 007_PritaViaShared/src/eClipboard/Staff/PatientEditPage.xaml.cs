/*
 * Shows a compiled XAML page for editing one patient, with its bindings backed by a view model
 * wrapping that patient.
 */
using RenneRen;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientEditPage : PageBase
	{
		public PatientEditPage (PatientX patient)
		{
			InitializeComponent ();
			// Each page instance builds its own view model from the patient passed in.
			this.BindingContext = new PatientEditVM(patient);
		}
	}
}
