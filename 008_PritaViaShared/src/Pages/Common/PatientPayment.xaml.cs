/*
 * Code-behind for a XAML page, compiled at build time, that only loads its markup-defined UI.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using WeldaNex;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase
	{
		public PatientPaymentPage() {
            // Must run first; named XAML elements stay null until this call.
            InitializeComponent();
		}
	}
}
