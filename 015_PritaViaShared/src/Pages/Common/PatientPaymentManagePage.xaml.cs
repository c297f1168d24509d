/*
 * Builds the page's XAML-defined UI, compiled ahead of time, and binds it to the supplied view
 * model.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentManagePage
    {
        public PatientPaymentManagePage(PatientPaymentManageVM vm)
        {
            InitializeComponent();
            // Bindings declared in the XAML inherit this context, so they resolve against the
            // injected view model.
            BindingContext = vm;
        }
    }
}
