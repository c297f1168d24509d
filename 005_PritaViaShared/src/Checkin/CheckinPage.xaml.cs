/*
 * Code-behind whose constructor only builds the page from its XAML.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Checkin {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckinPage : PageBase {
		public CheckinPage() {
			// Named XAML elements stay null until this generated call runs.
			InitializeComponent();
		}
	}
}
