/*
 * Code-behind for a XAML-compiled view deriving from SheetViewBase.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TextAreaSheet:PritaVia.Base.SheetViewBase {
		public TextAreaSheet() {
			// Loads the XAML layout; named elements stay null until this runs.
			InitializeComponent();

		}
	}
}
