/*
 * Builds a compiled XAML page whose bindings read from a view model made for the given patient.
 */
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErxViewPage : PageBase
	{
        public ErxViewPage(PatientX patient)
        {
            InitializeComponent();
            // Each page instance gets its own view model for that patient.
            BindingContext = new ErxViewVM(patient);
        }
    }
}
