/*
 * Gives the page its parameterless constructor, which builds the page from its compiled XAML
 * markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase
    {
		public PatientPaymentPage()
		{
			// Named XAML elements stay null until this call creates them.
			InitializeComponent();
        }
	}
}
