/*
 * Code-behind for a build-time-compiled XAML view derived from ContentViewBase.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace PritaVia.Shared.Pages.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentsPageHours : PritaVia.Base.ContentViewBase {
		public AppointmentsPageHours() {
			// Builds the controls declared in the paired XAML markup.
			InitializeComponent();
		}
	}
}
