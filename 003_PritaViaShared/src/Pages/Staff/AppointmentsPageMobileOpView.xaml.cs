/*
 * Xamarin.Forms view whose layout is defined in XAML and built by its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentsPageMobileOpView: PritaVia.Base.ContentViewBase
	{
		public AppointmentsPageMobileOpView ()
		{
			// Builds the XAML-defined controls; named elements stay unset until this runs.
			InitializeComponent ();
		}
	}
}
