/*
 * Displays one appointment for one patient by building a staff appointment view model from both
 * and making it the page's binding context.
 */
using PritaVia.Base;
using PritaVia.Shared;
using RenneRen;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AppointmentViewVM = PritaVia.Shared.eClipboard.Staff.AppointmentViewVM;

namespace PritaVia.Shared.MobileWeb
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentViewPage : PageBase
	{
		public AppointmentViewPage (AppointmentX appointment, PatientX patient)
		{
			InitializeComponent ();
			// Bindings declared in the XAML resolve against this view model.
			this.BindingContext = new AppointmentViewVM(appointment, patient);
		}
	}
}
