/*
 * Compiled XAML page whose bindings read from an ErxViewVM built for the patient passed to its
 * constructor.
 */
using FFImageLoading.Forms;
using PritaVia.Base;
using PritaVia.Shared.eClipboard;
using PritaVia.Shared.eClipboard.Staff;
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
            
            // Set after InitializeComponent, so the controls it creates from XAML already exist to
            // receive this view model.
            BindingContext = new ErxViewVM(patient);
        }
    }
}
