/*
 * Code-behind for a troubleshooting page whose layout comes from its XAML, built on PageBase.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TroubleshootPage : PageBase
    {
        public TroubleshootPage()
        {
            // Builds the controls declared in the compiled XAML; named elements stay null until
            // this runs.
            InitializeComponent();
        }
    }
}
