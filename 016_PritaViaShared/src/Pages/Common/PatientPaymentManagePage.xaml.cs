/*
 * Shows a popup whose compiled XAML controls bind to the payment view model passed in.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentManagePage : PritaVia.Base.PopupPageBase
	{
        public PatientPaymentManagePage(PatientPaymentManageVM vm)
        {
            InitializeComponent();
            // Child elements inherit this context, so XAML bindings read from the view model.
            this.BindingContext = vm;
        }
	}
}
