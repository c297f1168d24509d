/*
 * Code-behind for a Xamarin.Forms page: it builds the compiled XAML, then binds it to a
 * PatientEditVM made from the given patient.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientEditPage : PageBase {
		public PatientEditPage(PatientX patient) {
			InitializeComponent();
			this.BindingContext=new PatientEditVM(patient);
		}
	}
}
