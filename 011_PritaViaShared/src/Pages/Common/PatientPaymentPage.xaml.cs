/*
 * Xamarin.Forms page loaded from compiled XAML; the patient-number constructor binds it to a
 * PatientPaymentVM for that patient, while the parameterless one sets no view model.
 */
using CodeBase;
using PritaVia.Base;
using WeldaNex;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage  : PageBase
    {
        public PatientPaymentPage()
        {
            InitializeComponent();
        }

        public PatientPaymentPage(long patNum)
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so the controls built from XAML already exist.
            BindingContext = new PatientPaymentVM(patNum);
        }
    }
}
