/*
 * Staff appointments page that hands its base page one content view for phones and another for
 * tablets; the XAML layout is compiled at build time.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using System.Drawing;

using Color = Xamarin.Forms.Color;


namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPage : DynamicResPage
    {
        public AppointmentsPage()
        {
            InitializeComponent();
        }

        private bool _didScroll;

        public override Xamarin.Forms.ContentView GetMobileView()
        {
            // Each call builds a new view, so no view state carries over between calls.
            return new AppointmentsMobileView();
        }

        public override Xamarin.Forms.ContentView GetTabletView()
        {
            return new AppointmentsTabletView();
        }
    }
}
