using Xamarin.Forms;
using Xamarin.Essentials;
using PritaVia.Base;
using CodeBase;
using WeldaNex.RenbeDex;
using PritaVia.Shared.eClipboard.Staff;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;

namespace PritaVia.Shared.eClipboard.Staff{
    public partial class AppointmentViewPage : PageBase{
    }
}
