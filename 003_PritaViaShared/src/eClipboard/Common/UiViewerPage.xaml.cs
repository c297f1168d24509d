/*
 * Builds a compiled-XAML page whose bindings resolve against a freshly created UiViewerVM.
 */
using PritaVia.Base;
using PritaVia.Shared.Pages.Common;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UiViewerPage : PageBase {
		public UiViewerPage() {
			InitializeComponent();
			// Each page instance gets its own view model.
			BindingContext = new UiViewerVM();
		}
	}
}
