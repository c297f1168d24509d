/*
 * Constructs a page whose XAML markup is compiled at build time, then builds its controls on
 * creation.
 */
using PritaVia.Base;
using PritaVia.Shared.Models;
using PritaVia.Shared.ViewModels.PatientPayment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage : PageBase
    {
        public PatientPaymentPage()
        {
            // Fields for elements named in the XAML stay null until this call creates them.
            InitializeComponent();
        }
    }
}
