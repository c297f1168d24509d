/*
 * Builds the patient edit page from its compiled XAML and binds it to a view model wrapping the
 * given patient.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientEditPage : PageBase
    {
        public PatientEditPage(PatientX patient)
        {
            InitializeComponent();

            // Controls created by the XAML inherit this context, so their bindings resolve against
            // the view model.
            BindingContext = new PatientEditVM(patient);
        }
    }
}
