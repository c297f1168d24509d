/*
 * Code-behind for a compiled-XAML sheet view; its constructor only loads the markup through
 * InitializeComponent.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TextBoxSheet : SheetViewBase {
		public TextBoxSheet() {
			InitializeComponent();
		}
	}
}
