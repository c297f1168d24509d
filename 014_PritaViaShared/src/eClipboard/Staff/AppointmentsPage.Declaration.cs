using ODModels.ViewModels.Appointments;
using PritaVia.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
    /**Appointments page shows all appointments Provider/Hygienists and allows to go into the details of each appointment.*/
    public partial class AppointmentsPage : PageBase {
    }
}
