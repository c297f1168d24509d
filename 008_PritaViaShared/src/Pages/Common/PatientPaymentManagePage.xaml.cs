/*
 * Builds the page's compiled XAML view and binds it to the view model passed in.
 */
using PritaVia.Base;
using PritaVia.Shared.Base;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentManagePage : PopupPageBase
    {
        public PatientPaymentManagePage(PatientPaymentManageVM vm)
        {
            InitializeComponent();

            // Controls created by InitializeComponent inherit this context, so their XAML bindings
            // resolve against the supplied view model.
            this.BindingContext = vm;
        }
    }
}
