using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using CodeBase;
using WeldaNex;
using Newtonsoft.Json;
using WeldaNex.Mobile;

namespace PritaVia.Shared.Pages.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPlanModuleEditPage : PageBase {
	}
}
