/*
 * Code-behind for the settings view; the XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsView : PritaVia.Base.ContentViewBase
    {
		public SettingsView () : base()
		{
			InitializeComponent ();
		}
	}
}
