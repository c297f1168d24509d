/*
 * Code-behind for a compiled XAML view whose constructor only loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TreatmentPlanView : global::PritaVia.Base.ContentViewBase {

		public TreatmentPlanView () {
			// Builds the controls declared in the XAML; named elements are null before this call.
			InitializeComponent ();
		}
	}
}
