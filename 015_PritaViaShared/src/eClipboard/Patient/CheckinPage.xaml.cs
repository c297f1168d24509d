/*
 * Xamarin.Forms page code-behind whose constructor builds the page from its XAML, compiled at
 * build time.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckinPage : PageBase
	{
		public CheckinPage()
		{
			// Generated from the XAML; elements named there stay null until this call runs.
			InitializeComponent ();
		}
	}
}
