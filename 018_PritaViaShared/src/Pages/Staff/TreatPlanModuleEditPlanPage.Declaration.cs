using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Base.Functions;
using PritaVia.Base.Local;
using PritaVia.Base.ViewModels.Staff;
using PritaVia.Base.Views.Staff;
using PritaVia.Base.Views.TreatPlanModule;
using WeldaNex;
using Shared.QuickAccess.QuickStaff;
using Shared.Services.Session;
using xCodeBaseStandard.ExtensionMethods;
using Xamarin.Essentials.Implementation;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TreatPlanModuleEditPlanPage : PageBase
    {
    }
}
