/*
 * Staff appointments page that compiles its XAML and, through DynamicResPage overrides, supplies
 * separate mobile and tablet content views.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPage : DynamicResPage
    {
        public AppointmentsPage()
        {
            InitializeComponent();
        }

        bool _didScroll = false;
        public override ContentView GetMobileView()
        {
            // Builds a new view instance on every call rather than caching one; the tablet
            // override does the same.
            return new AppointmentsMobileView();
        }

        public override ContentView GetTabletView()
        {
            return new AppointmentsTabletView();
        }
    }
}
