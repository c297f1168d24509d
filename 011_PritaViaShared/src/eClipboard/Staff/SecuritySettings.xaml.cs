/*
 * Code-behind for a content view whose layout comes entirely from its compiled XAML markup.
 */
using PritaVia.Base;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SecuritySettings : ContentViewBase {
        public SecuritySettings() {
            // Without this call, the elements declared in the markup are never created.
            InitializeComponent();
        }
    }
}
