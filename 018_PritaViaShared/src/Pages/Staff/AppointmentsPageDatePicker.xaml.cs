/*
 * Code-behind for an XAML-compiled content view; its constructor just loads the view's markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using Xamarin.Forms.Internals;

namespace PritaVia.Shared.Pages.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentsPageDatePicker : ContentViewBase
	{
		public AppointmentsPageDatePicker ()
		{
			// Builds the controls declared in the paired XAML; without this call the view stays
			// empty.
			InitializeComponent();
		}
	}
}
