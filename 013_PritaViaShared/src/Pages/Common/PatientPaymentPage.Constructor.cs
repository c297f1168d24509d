/*
 * Creates the page and loads its layout from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xCode.BaseStandard;
using PritaVia.Shared.Services;
using PritaVia.Base;
using ODX;
using WeldaNex;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase
	{
		public PatientPaymentPage()
		{
			// Builds the XAML-declared controls, so named elements are null until this call runs.
			InitializeComponent();
		}
    }
}
