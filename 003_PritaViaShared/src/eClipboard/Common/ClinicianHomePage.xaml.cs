/*
 * Builds the clinician home screen by loading its compiled XAML, flagging the page as clinical and
 * binding it to the given view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClinicianHomePage : PageBase
    {
        public ClinicianHomePage(ClinicianHomeVM clinicianHomeVM)
        {
            InitializeComponent();

            this.IsClinical = true;

            // Bindings declared in the page's XAML resolve against this view model.
            this.BindingContext = clinicianHomeVM;
        }
    }
}
