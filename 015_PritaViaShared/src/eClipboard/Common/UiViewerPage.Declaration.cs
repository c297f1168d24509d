using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UiViewerPage : PageBase {

	}
}
