/*
 * Constructs a PageBase-derived page whose layout comes from XAML compiled at build time.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage : PageBase
    {
        public PatientPaymentPage()
        {
            // Named XAML elements stay null until this call builds them, so code that uses them
            // must come after it.
            InitializeComponent();
        }
    }
}
