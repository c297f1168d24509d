/*
 * Code-behind for a XAML-compiled view that derives from ContentViewBase.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SecuritySettings : ContentViewBase {
		public SecuritySettings() {
			// Loads the XAML markup; named elements stay null until this call runs.
			InitializeComponent();
		}
	}
}
