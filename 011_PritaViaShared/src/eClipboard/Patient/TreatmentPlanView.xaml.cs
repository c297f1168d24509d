/*
 * Code-behind for a compiled XAML view whose constructor only builds the markup-defined layout.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TreatmentPlanView : ContentViewBase {
		public TreatmentPlanView () {
			InitializeComponent ();
		}
	}
}
