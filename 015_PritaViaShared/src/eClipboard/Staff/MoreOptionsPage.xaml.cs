/*
 * Staff page whose XAML is compiled ahead of time and bound to a fresh MoreOptionsVM when
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MoreOptionsPage : PageBase {

		public MoreOptionsPage() {
			InitializeComponent ();
			// Each page instance gets its own new view model.
			this.BindingContext = new MoreOptionsVM();
		}
	}
}
