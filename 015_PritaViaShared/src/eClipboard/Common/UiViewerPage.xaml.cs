/*
 * A Xamarin.Forms page, based on PageBase, whose layout is compiled from its XAML.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UiViewerPage:PageBase {
		public UiViewerPage() {
			// Builds the controls declared in the XAML before any code uses them.
			InitializeComponent();
		}
	}
}
