using PritaVia.Base;
using PritaVia.Mobile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xCodeBaseStandard;
using PritaVia.Shared.Pages.Charting;
using xCoreXamarinStandard;
using PritaVia.Shared.Pages.Charting.Manipulation;
using static WeldaNex.Dental;
using System.Windows;
using static WeldaNex.DXL;
using PritaVia.Base.Components;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentListView : ContentViewBase
    {
    }
}
