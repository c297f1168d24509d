/*
 * Builds the page's compiled XAML view, then binds it to the supplied view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

namespace PritaVia.Shared {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TwoFactorAuthPage : PageBase {

		public TwoFactorAuthPage (TwoFactorAuthVM vm) {
			InitializeComponent ();

			// Set after InitializeComponent, so the XAML bindings resolve against vm.
			BindingContext = vm;
		}

	}
}
