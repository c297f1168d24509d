/*
 * Builds the page from its compiled XAML markup, then sets the supplied ProviderSelectVM as the
 * binding context its bindings read from.
 */
using PritaVia.Base;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProviderSelectPage : PopupPageBase {
        public ProviderSelectPage(ProviderSelectVM vm) {
            InitializeComponent();
            BindingContext = vm;
        }
    }
}
