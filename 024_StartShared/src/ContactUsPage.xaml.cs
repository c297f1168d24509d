/*
 * Code-behind for a XAML page, compiled at build time, deriving from PageBase.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Start.Shared {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContactUsPage: PageBase {
		public ContactUsPage() {
			// Builds the XAML-declared controls; it must run before any of them are used.
			InitializeComponent();
		}
	}
}
