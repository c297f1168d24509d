/*
 * Builds the compiled XAML page and makes the given view model its binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using Xamarin.Forms.Internals;
using Xamarin.Essentials;

namespace PritaVia.Shared {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TwoFactorAuthPage : PageBase {
		public TwoFactorAuthPage(TwoFactorAuthVM vm) {
			InitializeComponent();
			// The page's XAML bindings and its child controls resolve against vm.
			BindingContext=vm;
		}
	}


}
