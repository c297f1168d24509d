using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Enums;
using xCodeBaseStandard;
using WeldaNex;
using PritaVia.Base;
using PritaVia.Base.Controls;
using PritaVia.Shared.Controls.AppointmentSearchFilterPopup;
#pragma warning disable 612, 618

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentListView : ContentViewBase {
    }
}
