/*
 * Compiled-XAML popup page bound to the payment-entry view model its constructor receives.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentEntryPage : PopupPageBase
    {
        public PatientPaymentEntryPage(PatientPaymentEntryVM vm)
        {
            InitializeComponent();
            // XAML-created child controls inherit this binding context.
            BindingContext = vm;
        }
    }
}
