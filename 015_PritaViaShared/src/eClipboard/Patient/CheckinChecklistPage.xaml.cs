/*
 * Builds the page from its compiled XAML and binds it to a new CheckinChecklistVM made from the
 * given checkin.
 */
using PritaVia.Base;
using RenneRen;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckinChecklistPage : PageBase {
		public CheckinChecklistPage(CheckinX checkin) {
			InitializeComponent ();
			// Set after InitializeComponent, so the XAML elements exist and inherit this binding
			// context.
			this.BindingContext = new CheckinChecklistVM(checkin);
		}
	}
}
