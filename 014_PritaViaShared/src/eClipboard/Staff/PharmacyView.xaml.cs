/*
 * Code-behind for a XAML-compiled Xamarin.Forms view whose only code loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PharmacyView : Base.ContentViewBase
    {
        public PharmacyView()
        {
            // Builds the controls declared in the XAML; without it the view stays empty.
            InitializeComponent();
        }

    }
}
