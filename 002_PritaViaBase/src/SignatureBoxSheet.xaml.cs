/*
 * Code-behind for a sheet view derived from SheetViewBase, whose XAML markup is compiled with the
 * class at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

using SignaturePad.Forms;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignatureBoxSheet : SheetViewBase
    {
        public SignatureBoxSheet()
        {
            InitializeComponent();

        }
    }
}
