/*
 * Code-behind for a compiled XAML sheet view whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class MedInputGroupSheet : PritaVia.Base.SheetViewBase {
		public MedInputGroupSheet () {
			// Builds the XAML-declared controls; named elements stay null until this runs.
			InitializeComponent ();
		}
	}
}
