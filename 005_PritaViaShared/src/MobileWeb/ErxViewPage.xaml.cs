/*
 * Compiled XAML page that binds to an ErxViewVM built from the given patient.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneRen;
using PritaVia.Base;

namespace PritaVia.Shared.MobileWeb {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ErxViewPage : PageBase {

		public ErxViewPage(PatientX patient)  {
			InitializeComponent ();
			// Set after InitializeComponent, once the XAML elements exist to bind.
			BindingContext=new ErxViewVM(patient);
		}

	}

}
