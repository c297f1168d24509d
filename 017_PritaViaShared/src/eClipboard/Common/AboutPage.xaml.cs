/*
 * Code-behind for a compiled XAML page based on PageBase; the constructor loads its layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WeldaNex;

using PritaVia.Base;
using Xamarin.Essentials;

namespace PritaVia.Shared.eClipboard.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutPage : PageBase {
		public AboutPage() {
			// Builds the XAML-declared controls; without it the page stays empty.
			InitializeComponent();
		}
	}
}
