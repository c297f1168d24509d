/*
 * Code-behind for a sheet view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HeaderSheet : PritaVia.Base.SheetViewBase
	{
		public HeaderSheet () 
		{
			// Builds the XAML layout; named elements stay null until this call runs.
			InitializeComponent ();
		}
	}
}
