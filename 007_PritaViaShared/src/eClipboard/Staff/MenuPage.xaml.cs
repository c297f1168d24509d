/*
 * Loads the staff menu page's compiled XAML layout and binds it to a new MenuVM.
 */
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
