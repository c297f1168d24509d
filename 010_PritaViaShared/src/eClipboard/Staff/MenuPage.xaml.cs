/*
 * Page that builds its XAML-defined controls, then binds them to a fresh MenuVM.
 */
using PritaVia.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : PageBase
    {
        public MenuPage()
        {
            InitializeComponent();
            // Each page instance creates its own MenuVM, so no view-model state is shared between
            // pages.
            BindingContext = new MenuVM();
        }
    }
}
