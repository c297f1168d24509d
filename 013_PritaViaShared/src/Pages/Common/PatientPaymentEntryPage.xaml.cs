/*
 * Builds the compiled XAML layout of a popup page and binds it to the payment-entry view model
 * supplied by the caller.
 */
using PritaVia.Base;
using PritaVia.Base.Services;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CodeBase;


namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentEntryPage : PopupPageBase
    {
        public PatientPaymentEntryPage(PatientPaymentEntryVM vm)
        {
            InitializeComponent();
            // Set after InitializeComponent, so every control it created inherits this view model
            // as its binding source.
            BindingContext = vm;
        }
    }
}
