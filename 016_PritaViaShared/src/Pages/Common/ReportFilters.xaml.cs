/*
 * Code-behind for a popup page whose XAML is compiled at build time; it only loads that markup.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Resources;

using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportFilters : PopupPageBase
    {
        public ReportFilters()
        {
            // Builds the controls declared in the paired XAML; named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
