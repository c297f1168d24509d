/*
 * Builds the staff menu page from compiled XAML and binds it to a new menu view model.
 */
using FFImageLoading;
using FFImageLoading.Forms;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : PageBase
    {
        public MenuPage()
        {
            InitializeComponent();
            // Each page instance gets its own MenuVM.
            BindingContext = new MenuVM();
        }
    }
}
