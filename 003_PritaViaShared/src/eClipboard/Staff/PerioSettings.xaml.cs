/*
 * Code-behind for a XAML-defined view, with its XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioSettings : PritaVia.Base.ContentViewBase
    {
        public PerioSettings()
        {
            // Loads the layout declared in the paired XAML file; without this call the view has no
            // content.
            InitializeComponent();
        }
    }
}
