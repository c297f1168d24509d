/*
 * Builds the compiled XAML page layout, then binds it to a new MoreOptionsVM for each page
 * instance.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MoreOptionsPage : PageBase {
		public MoreOptionsPage() {
			InitializeComponent();
			BindingContext=new MoreOptionsVM();
		}
	}
}
