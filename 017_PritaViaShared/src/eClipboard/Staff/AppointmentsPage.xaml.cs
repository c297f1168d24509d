/*
 * A compiled XAML page for staff appointments that overrides two base-page factory methods,
 * returning a mobile or a tablet appointments view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPage : DynamicResPage
    {
        private bool _didScroll = false;

        public AppointmentsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call builds a fresh view instance; nothing here caches it, so repeated calls yield
        /// separate views.
        /// </summary>
        public override ContentView GetMobileView()
        {
            return new AppointmentsMobileView();
        }

        public override ContentView GetTabletView()
        {
            return new AppointmentsTabletView();
        }
    }
}
