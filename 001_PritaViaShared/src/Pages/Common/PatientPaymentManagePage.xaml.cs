/*
 * Builds the page from its compiled XAML, then binds it to the view model the caller supplies.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentManagePage : PopupPageBase
    {
        public PatientPaymentManagePage(PatientPaymentManageVM vm)
        {
            InitializeComponent();

			// Assigned after InitializeComponent, so the controls already exist and inherit this
			// context.
			BindingContext = vm;
		}
	}
}
