/*
 * Page whose content comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutPage:PritaVia.Base.PageBase {
		public AboutPage() {
			// Builds the XAML-declared controls before anything can use them.
			InitializeComponent();
		}
	}
}
