/*
 * Hosts the clinician home screen: it binds the page to a supplied view model and, through
 * overrides of the base page, supplies separate mobile and tablet content views.
 */
using PritaVia.Base;
using PritaVia.Shared.Pages.Common;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Common {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClinicianHomePage : DynamicResPage {
        public ClinicianHomePage(ClinicianHomeVM clinicianHomeVM){
            InitializeComponent();
            BindingContext=clinicianHomeVM;
		}

        /// <summary>
        /// Each call builds a new view instance instead of reusing an earlier one.
        /// </summary>
        public override ContentView GetMobileView() {
            return new ClinicianHomeMobileView();
        }
        public override ContentView GetTabletView() {
            return new ClinicianHomeTabletView();
        }
    }
}
