/*
 * Code-behind for a XAML view based on ContentViewBase; it only loads the markup, compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPageMobileOpView : ContentViewBase
    {
        public AppointmentsPageMobileOpView()
        {
            // Builds the controls declared in the paired XAML.
            InitializeComponent();
        }
    }
}
