/*
 * A Xamarin.Forms view, compiled from its XAML at build time, whose constructor only builds the
 * controls that markup declares.
 */
using PritaVia.Base;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using FFImageLoading.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PharmacyView : ContentViewBase
    {
        public PharmacyView()
        {
            // Named XAML elements remain null until this call, so any later setup must come after
            // it.
            InitializeComponent();
        }
    }
}
