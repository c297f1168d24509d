/*
 * Code-behind for a page whose XAML layout is compiled at build time.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutPage : PageBase
	{
		public AboutPage()
		{
			// Builds the XAML-declared controls before the page is used.
			InitializeComponent();
		}
	}
}
