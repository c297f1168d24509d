/*
 * Shows a popup built from compiled XAML whose controls bind to the view model given to the
 * constructor.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard;
using Plugin.Media;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioExamEditSettingsPopup : PopupPageBase {
        public PerioExamEditSettingsPopup(PerioExamEditSettingsVM vm) {
            InitializeComponent();
            // Bindings declared in the XAML resolve against this view model, since child controls
            // inherit the page's BindingContext.
            BindingContext = vm;
        }
    }

}
