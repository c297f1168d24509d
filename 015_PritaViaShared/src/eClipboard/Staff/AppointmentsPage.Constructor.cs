/*
 * Constructs the XAML-compiled page by loading the controls declared in its markup.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentsPage : PageBase
	{
		public AppointmentsPage ()
		{
			// Must run before other setup, because named XAML elements stay null until it does.
			InitializeComponent ();
		}
	}
}
