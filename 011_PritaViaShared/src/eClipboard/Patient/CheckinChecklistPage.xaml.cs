/*
 * Loads the page's compiled XAML layout and binds it to a view model built from the given
 * check-in.
 */
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation( XamlCompilationOptions.Compile )]
	public partial class CheckinChecklistPage:PageBase {

		public CheckinChecklistPage( CheckinX checkin ) {
			InitializeComponent();
			// Set after InitializeComponent, so the XAML bindings resolve against this view model.
			BindingContext=new CheckinChecklistVM( checkin );
		}

	}

}
