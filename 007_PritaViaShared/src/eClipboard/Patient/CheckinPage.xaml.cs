/*
 * Code-behind for a page deriving from PageBase, whose XAML is compiled at build time and loaded
 * by its constructor.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckinPage:PageBase {
		public CheckinPage(){
			InitializeComponent();
		}
	}
}
