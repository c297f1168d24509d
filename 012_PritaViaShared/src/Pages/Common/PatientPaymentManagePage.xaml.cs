/*
 * Defines a page derived from PopupPageBase whose XAML bindings read from a view model that the
 * caller passes into the constructor.
 */
using PritaVia.Base;
using PritaVia.Shared.Extension;
using WeldaNex;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentManagePage : PopupPageBase {
        public PatientPaymentManagePage(PatientPaymentManageVM vm) {
            InitializeComponent();

            // Child elements inherit this binding context, so their bindings also read this view
            // model.
            BindingContext = vm;
        }

    }
}
