/*
 * Loads the page's compiled XAML, then binds it to a view model created for the given patient.
 */
using RenneRen;
using PritaVia.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;

using WeldaNex;
using CodeBase;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErxViewPage : PageBase
    {
        public ErxViewPage(PatientX patient)
        {
            InitializeComponent();
            // Each page instance gets its own view model for the patient passed in.
            BindingContext = new ErxViewVM(patient);
        }
    }
}
