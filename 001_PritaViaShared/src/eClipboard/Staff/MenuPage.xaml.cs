using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MenuPage : PritaVia.Base.PageBase
	{
		public MenuPage()
		{
			InitializeComponent();
			// Each page gets its own MoreOptionsVM (the staff menu), which the XAML bindings read from.
			BindingContext = new MoreOptionsVM();
		}
	}
}
