/*
 * A compiled-XAML popup page whose controls bind to the view model passed into its constructor.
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
            InitializeComponent();
            // Set after InitializeComponent, so the XAML-built controls resolve their bindings
            // against vm.
            BindingContext = vm;
        }
    }
}
