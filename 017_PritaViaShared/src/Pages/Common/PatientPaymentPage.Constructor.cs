/*
 * Builds the page from its XAML layout, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage : PritaVia.Base.PageBase
    {
        public PatientPaymentPage()
        {
            // Creates the XAML-declared controls; their named fields stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
