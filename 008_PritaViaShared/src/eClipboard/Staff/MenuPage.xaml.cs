/*
 * Builds a compiled XAML page whose bindings read from a new MenuVM created for it.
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
			// Each page instance gets its own view model.
			BindingContext=new MenuVM();
		}
	}
}
