/*
 * A Xamarin.Forms page deriving from PageBase, with its layout defined in XAML compiled at build
 * time.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidationFailedPage : PageBase
    {
        public ValidationFailedPage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
