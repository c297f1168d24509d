/*
 * Shows a check-in checklist page, with its XAML bindings resolved against a view model built from
 * the given check-in.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckinChecklistPage : PageBase
	{
		public CheckinChecklistPage(RenneRen.CheckinX checkin)
		{
			InitializeComponent();

			// Each page instance gets its own view model for its check-in.
			this.BindingContext = new CheckinChecklistVM(checkin);
		}
	}
}
