/*
 * Builds the page's compiled XAML layout, then binds it to a PatientEditVM wrapping the given
 * patient.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientEditPage : PageBase
	{
		public PatientEditPage (PatientX patient)
		{
			InitializeComponent ();
			// XAML bindings resolve against this view model, not against the patient object
			// itself.
			BindingContext = new PatientEditVM(patient);
		}
	}
}
