using PritaVia.Base;
using PritaVia.Base.Common;
using Xamarin.Essentials;
using Lottie.Forms;
using Newtonsoft.Json;
using WeldaNex;
using xCodeBaseStandard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Shared.Pages.Modals;
using PritaVia.Shared.Controllers;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase {

	}
}
