/*
 * Popup page whose compiled XAML layout binds to the PatientPaymentManageVM handed to its
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentManagePage : PopupPageBase
	{
		public PatientPaymentManagePage(PatientPaymentManageVM vm)
		{
			InitializeComponent();
			// Bindings declared in the page's XAML read their values from this view model.
			BindingContext=vm;
		}


	}
}
