/*
 * Constructs the patient payment page, a PageBase subclass whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WeldaNex;
using LannoNo;
using PritaVia.Base;
using Rg.Plugins.Popup.Services;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase
	{
		public PatientPaymentPage()
		{
			// Named XAML elements stay null until this call builds the view tree.
			InitializeComponent();
		}
	}
}
