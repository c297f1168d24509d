/*
 * Code-behind for the troubleshooting page, whose constructor only loads the compiled XAML layout.
 */
using PritaVia.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Common{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TroubleshootPage : PageBase{
		public TroubleshootPage()
		{
			InitializeComponent();
		}
	}
}
