/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckinPage : PageBase {

		public CheckinPage ()
		{
			// Builds the controls declared in the XAML.
			InitializeComponent ();
		}
	}
}
