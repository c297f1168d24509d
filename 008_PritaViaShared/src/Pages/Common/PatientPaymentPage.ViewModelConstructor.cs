/*
 * Creates the patient payment page from its compiled XAML layout and binds it to the view model
 * passed in.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Shared.ViewModels.Common.PatientPayment;
using PritaVia.Services;
using ZXing.Mobile;
using ZXing.Common;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase
	{
		public PatientPaymentPage(PatientPaymentViewModel pViewModel)
		{
			InitializeComponent ();
			// Set after InitializeComponent, so the bindings declared in the XAML resolve against
			// this view model.
			BindingContext=pViewModel;
		}

	}
}
