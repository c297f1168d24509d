/*
 * Builds an editing page for one patient: it loads the compiled XAML layout, then binds that
 * layout to a view model that wraps the patient.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientEditPage : PageBase {

		public PatientEditPage(PatientX patient) {
			InitializeComponent();
			// The XAML bindings read from this view model, and each page instance gets its own.
			BindingContext=new PatientEditVM(patient);
		}
	}
}
