/*
 * Page code-behind that loads its compiled XAML, then binds it to a new checklist view model built
 * from the given checkin.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Checkin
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
