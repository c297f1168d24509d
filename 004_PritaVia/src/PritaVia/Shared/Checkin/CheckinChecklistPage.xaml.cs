/*
 * Shows a compiled-XAML page whose bindings read from a view model built around the given checkin.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneRen;
using PritaVia.Base;

namespace PritaVia.Shared.Checkin {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckinChecklistPage : PageBase {

		public CheckinChecklistPage(CheckinX checkin) {
			InitializeComponent();
			// Bindings declared in the XAML resolve against this view model.
			BindingContext = new CheckinChecklistVM(checkin);
		}

	}

}
