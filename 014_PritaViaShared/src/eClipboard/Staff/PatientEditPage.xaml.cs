/*
 * Shows a staff page for editing one patient, with its bindings served by a view model built from
 * that patient.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Shared;
using RenneRen;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientEditPage : PageBase
    {

        public PatientEditPage(PatientX patient)
        {
            InitializeComponent();
            // Each page gets its own view model wrapping the passed patient.
            this.BindingContext = new PatientEditVM(patient);
		}

	}
}
