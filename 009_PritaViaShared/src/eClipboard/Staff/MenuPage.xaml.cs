/*
 * Staff menu page that loads its compiled XAML layout, then binds it to a new MenuVM.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : PageBase
    {        
        public MenuPage()
		{
			InitializeComponent();
            // Each page instance gets its own view model, set once the XAML controls exist.
            BindingContext = new MenuVM();
        }
    }
}
