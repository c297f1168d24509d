using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using PritaVia.Base;
using WeldaNex;
using PritaVia.Shared.Pages.Common;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage: PageBase {
	}
}
