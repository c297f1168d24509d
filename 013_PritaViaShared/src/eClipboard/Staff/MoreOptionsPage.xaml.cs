/*
 * Builds this page's compiled XAML view, then binds it to its own new MoreOptionsVM.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreOptionsPage : PageBase
    {
        public MoreOptionsPage()
        {
            InitializeComponent();

            // Each page instance gets a fresh view model, so no state carries over between pages.
            this.BindingContext = new MoreOptionsVM();
        }
    }
}
