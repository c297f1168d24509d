/*
 * Shows a compiled-XAML popup page whose bindings read from the view model passed to its
 * constructor.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPlanModuleManagerProdPopup : PopupPageBase
    {
        public PaymentPlanModuleManagerProdPopup(PaymentPlanModuleManagerProdVM vm)
        {
            InitializeComponent();
            // Controls built by InitializeComponent inherit this context, so their XAML bindings
            // resolve against vm.
            BindingContext = vm;
        }
    }
}
