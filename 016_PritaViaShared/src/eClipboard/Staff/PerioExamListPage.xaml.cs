/*
 * Code-behind for a Xamarin.Forms page that builds its compiled XAML layout and binds it to a view
 * model for one patient.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PerioExamListPage : PageBase
	{
		public PerioExamListPage(RenneRen.PatientX patient, long eClipboardUserNumOverride = 0)
		{
			InitializeComponent();
			// The patient and the user-number override, which defaults to zero, pass unchanged to
			// the view model.
			BindingContext = new PerioExamListVM(patient, eClipboardUserNumOverride);
		}
	}
}
