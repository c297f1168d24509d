/*
 * Code-behind for a Xamarin.Forms view whose layout is declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PharmacyView : ContentViewBase
    {
        public PharmacyView()
        {
            // Builds the controls declared in the XAML; they do not exist until this call runs.
            InitializeComponent();
        }
    }
}
