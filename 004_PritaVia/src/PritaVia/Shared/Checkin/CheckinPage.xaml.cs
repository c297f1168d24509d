/*
 * Code-behind for a page whose content is declared in XAML, compiled at build time.
 */
using PritaVia.Shared.Messages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Shared.Repositories;
using WeldaNex;
using PritaVia.Base;

namespace PritaVia.Shared.Checkin {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckinPage : PageBase {

		public CheckinPage() : base(){
			// Builds the XAML-declared elements; named controls stay null until this call runs.
			InitializeComponent();
		}
		
	}
}
