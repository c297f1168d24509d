/*
 * Shows a popup page whose XAML-defined controls bind to the payment entry view model supplied by
 * the caller.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentEntryPage : PopupPageBase
    {
        public PatientPaymentEntryPage(PatientPaymentEntryVM vm)
        {
            InitializeComponent();
            // Bindings declared in the XAML resolve against this view model.
            BindingContext = vm;
        }
    }
}
