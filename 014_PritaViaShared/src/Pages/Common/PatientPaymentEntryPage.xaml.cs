/*
 * Builds a XAML-compiled popup page whose controls bind to the view model passed in when the page
 * is constructed.
 */
using PritaVia.Base;
using Rg.Plugins.Popup.Pages;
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
            BindingContext = vm;
        }
    }
}
