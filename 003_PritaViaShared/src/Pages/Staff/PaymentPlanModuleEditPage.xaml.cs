using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPlanModuleEditPage : PageBase
	{
		public PaymentPlanModuleEditPage (PaymentPlanModuleEditVM vm)
		{
			BuildContent ();
			// Set after BuildContent, so this replaces any XAML-set context.
			BindingContext = vm;
		}
	}
}
