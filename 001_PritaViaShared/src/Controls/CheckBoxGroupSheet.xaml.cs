/*
 * Sheet view derived from SheetViewBase; its constructor only builds the controls declared in its
 * compiled XAML.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckBoxGroupSheet : SheetViewBase {
		public CheckBoxGroupSheet() {
			InitializeComponent();
		}
	}
}
