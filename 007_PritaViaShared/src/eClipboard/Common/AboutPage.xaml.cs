/*
 * A page derived from PageBase whose constructor only builds its layout from the paired,
 * compile-time-processed XAML.
 */
using PritaVia.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;

namespace PritaVia.Shared.eClipboard.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : PageBase
    {
        public AboutPage()
        {
            #region Xaml
            // Builds the XAML-defined visual tree; named elements stay unset until this call runs.
            this.InitializeComponent();
            #endregion
        }
    }
}
