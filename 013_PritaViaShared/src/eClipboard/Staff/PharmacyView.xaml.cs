/*
 * Xamarin.Forms view whose layout is defined in XAML that is compiled at build time.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PharmacyView : ContentViewBase
    {
        public PharmacyView()
        {
            // Without this call, the elements declared in the XAML are never created.
            InitializeComponent();
        }
    }
}
