/*
 * Code-behind for a PageBase page whose constructor only builds its XAML-compiled layout.
 */
using PritaVia.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Checkin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckinPage : PageBase
    {
        public CheckinPage()
        {
            // Creates the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
