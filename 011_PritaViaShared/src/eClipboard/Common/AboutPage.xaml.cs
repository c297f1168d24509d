/*
 * Declares a PageBase-derived page whose content comes entirely from its compiled XAML markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutPage : PageBase{
		public AboutPage(){
			// Loads the XAML-defined elements; without this call the page shows nothing.
			InitializeComponent();
		}
	}
}
