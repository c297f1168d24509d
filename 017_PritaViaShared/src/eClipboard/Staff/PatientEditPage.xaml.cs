using PritaVia.Base;
using RenneRen;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{



    ///   <summary>
    ///   Edits the phone numbers and email of an existing PatientX.
    ///   </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientEditPage : PageBase
    {
        public PatientEditPage(PatientX patient)
        {
            // Must run before BindingContext is set so the XAML elements exist to receive the
            // bindings.
            InitializeComponent();
            // The XAML binds to Patient, Errors and SaveCommand on this context; entries write
            // edits straight into the given patient through two-way bindings.
            BindingContext = new PatientEditVM(patient);
        }
    }
}
