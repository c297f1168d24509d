/*
 * Xamarin.Forms page whose compiled XAML layout binds to a PatientEditVM built from the patient
 * passed to its constructor.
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
        public PatientEditPage (PatientX patient)
        {
            InitializeComponent ();
            // Every XAML binding on this page resolves against this view model.
            BindingContext=new PatientEditVM(patient);
        }
    }
}
