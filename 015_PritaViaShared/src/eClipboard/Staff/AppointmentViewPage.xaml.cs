/*
 * Shows one appointment and its patient on a page whose compiled XAML binds to a view model built
 * from both.
 */
using PritaVia.Base;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentViewPage : PageBase {
		public AppointmentViewPage(RenneRen.AppointmentX appointment,RenneRen.PatientX patient) {
			InitializeComponent();
			BindingContext=new AppointmentViewVM(appointment,patient);
		}
	}
}
