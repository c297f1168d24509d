/*
 * Code-behind for a compiled XAML view deriving from ContentViewBase; its constructor only builds
 * the markup layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using WeldaNex;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using xCodeBaseStandard;

namespace PritaVia.Shared.eClipboard.Staff {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioSettings : ContentViewBase {

        public PerioSettings() {
            // Creates the controls declared in the paired XAML, so named elements exist only after
            // this call.
            InitializeComponent();
        }

    }

}
