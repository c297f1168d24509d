/*
 * Xamarin.Forms page that builds its compiled XAML layout, then binds it to a newly created
 * MenuVM.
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

			BindingContext = new MenuVM();
		}
	}
}
