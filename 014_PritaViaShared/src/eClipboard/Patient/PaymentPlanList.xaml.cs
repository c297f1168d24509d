/*
 * Code-behind for a XAML-compiled content view that adds no logic beyond loading its markup.
 */
using PritaVia.Base;
using ZenveLinBusiness.PritaViaAPI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPlanList : ContentViewBase
	{
		public PaymentPlanList()
		{
			// Builds the child elements declared in the paired XAML; without this call the view
			// renders empty.
			InitializeComponent();
		}
	}
}
