/*
 * Code-behind for a sheet view whose content comes from compiled XAML.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MedInputGroupSheet : SheetViewBase {

		public MedInputGroupSheet() {
			// Builds the XAML-declared child elements.
			InitializeComponent();
		}
	}
}
