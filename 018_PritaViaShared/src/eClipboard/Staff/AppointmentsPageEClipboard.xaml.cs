/*
 * Code-behind for a Xamarin.Forms page built on PageBase, whose layout comes from its compiled
 * XAML.
 */
using Xamarin.Forms;
using PritaVia.Base;
using Xamarin.Forms.Xaml;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPageEClipboard : PageBase
    {
        private bool _didScroll = false;
        public AppointmentsPageEClipboard()
        {
            // Builds the controls declared in the XAML, so it must run before any of them are
            // used.
            InitializeComponent();
        }
    }
}
