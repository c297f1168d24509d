/*
 * Shows a compiled XAML staff page for editing one patient, with its bindings resolved against a
 * view model built from that patient.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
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
            BindingContext = new PatientEditVM(patient);              
        }
    }
}
