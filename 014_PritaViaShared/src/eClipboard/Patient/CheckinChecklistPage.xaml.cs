/*
 * Page whose XAML bindings resolve against a view model built from the given check-in.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneRen;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckinChecklistPage : PageBase
	{
		public CheckinChecklistPage(CheckinX checkin)
		{
			InitializeComponent();

			// Assigned after InitializeComponent, once the XAML elements exist to bind.
			BindingContext = new CheckinChecklistVM(checkin);
		}
	}
}
