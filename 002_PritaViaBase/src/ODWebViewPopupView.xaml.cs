/*
 * Popup page that loads its compiled XAML layout and binds it to the view model passed in.
 */
using PritaVia.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ODWebViewPopupView : PopupPageBase
{
        public ODWebViewPopupView(ODWebViewPopupVM vm)
        {
            this.InitializeComponent();
            // Bindings declared in the XAML resolve against this view model.
            this.BindingContext = vm;
        }
    }
}
