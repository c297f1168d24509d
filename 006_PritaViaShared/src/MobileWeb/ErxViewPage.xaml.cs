/*
 * Displays a compiled XAML page; its constructor builds the layout, then binds it to an ErxViewVM
 * created for the given patient.
 */
using PritaVia.Base;
using RenneRen;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ErxViewVM = PritaVia.Shared.eClipboard.Staff.ErxViewVM;

namespace PritaVia.Shared.MobileWeb {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ErxViewPage : PageBase {
		public ErxViewPage(PatientX patient) {
			InitializeComponent();
			BindingContext=new ErxViewVM(patient, 0, null);
		}
	}
}
