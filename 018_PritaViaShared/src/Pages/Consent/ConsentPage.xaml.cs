using PritaVia.Base;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Consent {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConsentPage : ContentPage {
	}
}
