/*
 * Code-behind for a build-time compiled XAML content view that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView : ContentViewBase {
        public SettingsView() {
            // Builds the elements declared in the paired XAML; named elements are unset before
            // this runs.
            InitializeComponent();
        }
    }
}
