/*
 * Builds the compiled XAML layout of a popup page and binds it to the view model passed in.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentManagePage : PopupPageBase
    {
        public PatientPaymentManagePage(PatientPaymentManageVM vm)
        {
            this.InitializeComponent();
            // Elements created from the XAML inherit this context, so their bindings read from the
            // view model.
            this.BindingContext = vm;
        }
    }
}
