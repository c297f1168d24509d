/*
 * Loads the page's compiled XAML layout, then binds it to a view model built from the given
 * check-in.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Patient 
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckinChecklistPage : PageBase
	{
		public CheckinChecklistPage(RenneRen.CheckinX checkin)
		{
			InitializeComponent();

			BindingContext = new CheckinChecklistVM(checkin);
		}
	}
}
