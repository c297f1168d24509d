/*
 * Xamarin.Forms page whose XAML is compiled at build time, bound to a new MoreOptionsVM.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MoreOptionsPage : PageBase
	{
		public MoreOptionsPage()
		{
			InitializeComponent();
			// Each page gets its own view model, which child elements inherit as their binding
			// context.
			BindingContext = new MoreOptionsVM();
		}
	}
}
