/*
 * Displays a popup page with a web view that reloads whenever the view model calls its reload
 * callback.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPopupView : PopupPageBase
    {
        public WebViewPopupView(WebViewPopupVM vm)
        {
            InitializeComponent();
            // Plain assignment replaces any reload handler the view model already held.
            vm.OnReload = () =>
            {
                webView.Reload();
            };
            BindingContext = vm;
        }
    }
}
