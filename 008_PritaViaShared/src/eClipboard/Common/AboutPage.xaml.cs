/*
 * Xamarin.Forms page whose layout comes from XAML compiled at build time, built on PageBase.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : PritaVia.Base.PageBase
    {
        public AboutPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
