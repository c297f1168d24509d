/*
 * Constructs the XAML-compiled payment page and stores the page itself in a field typed as
 * PageBase.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase
	{
		private PageBase _patientPaymentPage;

		public PatientPaymentPage ()
		{
			InitializeComponent ();
			// Assigned only after InitializeComponent has built the page's XAML elements.
			_patientPaymentPage = this;
		}
	}
}
