/*
 * A popup page whose XAML-compiled controls take their bindings from the view model passed to its
 * constructor.
 */
using System.Runtime.CompilerServices;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace PritaVia.Shared.Pages.Common {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PatientPaymentEntryPage : PopupPageBase {
        
        public PatientPaymentEntryPage(PatientPaymentEntryVM vm) {
            // Creates the XAML controls before the binding context is set, so their bindings pick
            // up the view model next.
            this.InitializeComponent();
            this.BindingContext = vm;
        }
    }
}
