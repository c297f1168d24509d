/*
 * Code-behind for a popup page that builds its XAML-defined layout, then binds that layout to the
 * view model passed in.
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
            BindingContext = vm;
        }
    }
}
