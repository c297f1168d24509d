/*
 * Code-behind for a compiled XAML page built on PageBase.
 */
using PritaVia.Base;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckinPage : PageBase
    {
        public CheckinPage()
        {
            // Loads the XAML layout; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
