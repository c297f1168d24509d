/*
 * Popup page that loads its compiled XAML layout and then binds it to the view model it is given.
 */
using PritaVia.Base;
using PritaVia.Shared.Pages.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentManagePage : PopupPageBase {
        public PatientPaymentManagePage(PatientPaymentManageVM vm) {
            InitializeComponent();
            // Child elements in the XAML inherit this context for their bindings.
            BindingContext = vm;
        }
    }
}
