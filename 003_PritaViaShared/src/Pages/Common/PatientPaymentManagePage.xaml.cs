/*
 * Shows a popup page built from its compiled XAML markup, with its bindings drawn from the view
 * model passed in.
 */
namespace PritaVia.Shared.Pages.Common {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;


    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PatientPaymentManagePage : global::PritaVia.Base.PopupPageBase {
        
        public PatientPaymentManagePage(PatientPaymentManageVM vm) {
            this.InitializeComponent();
            // Set after InitializeComponent, so the bindings that the XAML declares resolve
            // against this view model.
            this.BindingContext = vm;
        }
    }
}
