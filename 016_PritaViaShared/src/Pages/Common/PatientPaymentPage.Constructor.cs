using PritaVia.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage : PageBase
    {
        /// <summary>
        /// Constructor for the payment page; the visual tree comes from the compiled XAML markup.
        /// </summary>
        public PatientPaymentPage()
        {
            // Must run before any named XAML element is touched, since those fields are null until
            // then.
            InitializeComponent();
        }
    }
}
