/*
 * Builds the page from its compiled XAML and binds it to the view model the caller passes in.
 */
using PritaVia.Base;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentEntryPage : PopupPageBase
    {
        public PatientPaymentEntryPage(PatientPaymentEntryVM vm)
        {
            InitializeComponent();
            // Bindings declared in the XAML read their values from this view model.
            BindingContext = vm;
        }
    }
}
