/*
 * Builds a XAML-compiled Xamarin.Forms page whose bindings read from a PatientEditVM wrapped
 * around the patient passed in.
 */
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.MobileWeb
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientEditPage : PageBase
    {
        public PatientEditPage(PatientX patient)
        {
            InitializeComponent();
            // Each page instance gets its own view model for the given patient, and the XAML
            // bindings resolve against it.
            BindingContext = new PatientEditVM(patient);
        }
    }
}
