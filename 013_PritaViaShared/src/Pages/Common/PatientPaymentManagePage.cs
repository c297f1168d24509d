/*
 * Builds the page from its markup, then makes the supplied view model the data source for its
 * bindings.
 */
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using PritaVia.Base;


namespace PritaVia.Shared.Pages.Common
{
    public partial class PatientPaymentManagePage : PopupPageBase
    {
        public PatientPaymentManagePage(PatientPaymentManageVM vm)
        {
            InitializeComponent();

            // Assigned after InitializeComponent, so the elements it creates receive this view
            // model.
            BindingContext = vm;
        }
    }
}
