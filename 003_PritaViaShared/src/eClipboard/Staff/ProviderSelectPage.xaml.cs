/*
 * Shows a XAML-compiled popup page whose bindings read from the ProviderSelectVM passed to its
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProviderSelectPage : PopupPageBase {
		public ProviderSelectPage(ProviderSelectVM vm) {
			InitializeComponent();
			BindingContext = vm;
		}
	}
}
