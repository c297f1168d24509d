/*
 * Code-behind for a XAML-compiled content view whose only logic is building its markup-defined
 * elements when constructed.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;

using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;

using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPageDatePicker : ContentViewBase
    {
        public AppointmentsPageDatePicker()
        {
            // Builds the view from its compiled XAML; any elements named in that markup stay null
            // until this runs.
            InitializeComponent();
        }
    }
}
