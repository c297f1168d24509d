/*
 * Shows a check-in checklist page whose XAML binds to a view model built from the given check-in.
 */
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckinChecklistPage : PritaVia.Base.PageBase
	{
		public CheckinChecklistPage (CheckinX checkin)
		{
			InitializeComponent ();
			// Each page gets its own view model wrapping the passed check-in.
			BindingContext=new CheckinChecklistVM(checkin);
		}
	}
}
