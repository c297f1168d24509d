using PritaVia.Base;
using RenneRen;
using WeldaNex;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPlanModuleSummaryView : ContentViewBase
    {
    }
}
