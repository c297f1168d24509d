/*
 * Displays one appointment and its patient through a view model built from both.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentViewPage : PageBase
	{
        public AppointmentViewPage(AppointmentX appointment, PatientX patient)
		{
			InitializeComponent();
            // Assigned after InitializeComponent so the XAML bindings resolve against this view
            // model.
            BindingContext = new AppointmentViewVM(appointment, patient);
		}
	}
}
