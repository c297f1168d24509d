/*
 * Constructs a Forms page whose controls come from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Shared.Translation;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage : PageBase
    {
        public PatientPaymentPage() : base() {
            // Loads the XAML-declared controls, so they are only available after this call.
            InitializeComponent();
        }
    }
}
