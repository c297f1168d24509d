/*
 * Code-behind for a XAML-defined view whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

using FFImageLoading.Forms;

namespace PritaVia.Shared.MobileWeb
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PharmacyView : ContentViewBase
    {
        public PharmacyView()
        {
            // Builds the XAML-declared children, which can't be accessed before this call returns.
            InitializeComponent();
        }
    }
}
