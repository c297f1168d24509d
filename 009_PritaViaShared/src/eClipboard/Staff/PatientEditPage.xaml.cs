/*
 * Shows a compiled-XAML page for editing a patient, with its bindings served by a view model built
 * from that patient.
 */
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientEditPage : PageBase
    {
        public PatientEditPage(PatientX patient)
        {
            InitializeComponent();
            // Each page gets its own view model, wrapping the patient it was given.
            BindingContext = new PatientEditVM(patient);
        }
    }
}
