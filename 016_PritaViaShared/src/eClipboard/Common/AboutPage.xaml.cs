/*
 * Code-behind for a XAML-compiled page whose constructor does nothing but load its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutPage : PageBase
	{
		public AboutPage ()
		{

			// Builds the controls declared in the XAML before the page is used.
			InitializeComponent ();
		}
	}
}
