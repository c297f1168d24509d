/*
 * Page that builds its compiled XAML view and binds it to a new PatientEditVM wrapping the patient
 * passed in.
 */
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientEditPage : PageBase
    {
        public PatientEditPage(PatientX patient)
		{
            InitializeComponent ();
			BindingContext = new PatientEditVM(patient);
		}
	}
}
