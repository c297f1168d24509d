/*
 * A popup page whose constructor just loads the layout declared in its XAML markup.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportFilters : PopupPageBase {
        public ReportFilters (){
            // Builds the XAML-declared elements; fields for named elements stay null until this
            // call runs.
            InitializeComponent ();
        }
	}
}
