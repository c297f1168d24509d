using PritaVia.Base;
using PritaVia.Base.Services;
using PritaVia.Base.Utils;
using PritaVia.Shared.Models;
using PritaVia.Shared.Pages.Charting;
using PritaVia.Shared.Pages.Consent.ConsentModule;
using PritaVia.Shared.Pages.Patients;
using PritaVia.Shared.Pages.Patients.ChartModule;
using WeldaNex.Mobile;
using Rg.Plugins.Popup.Extensions;
using xCodeBaseStandard.ServiceLayer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Consent {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConsentPage : ContentPage {
	}
}
