/*
 * A page whose content comes entirely from its build-time compiled XAML, on top of PageBase.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckinPage : PageBase
    {
        public CheckinPage()
        {
            // Builds the XAML-declared controls, so named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
