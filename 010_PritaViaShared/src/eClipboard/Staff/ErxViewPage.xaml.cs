/*
 * Page that builds an ErxViewVM from the given patient and uses it as the binding context for its
 * compiled XAML.
 */
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErxViewPage : PritaVia.Base.PageBase
    {
        public ErxViewPage(PatientX patient)
        {
            InitializeComponent();

            // Each page instance gets its own view model for the patient passed in.
            BindingContext = new ErxViewVM(patient);
        }
    }
}
