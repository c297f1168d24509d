/*
 * A Xamarin.Forms list cell whose content comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IncomingViewCell : ViewCell
	{
		public IncomingViewCell ()
		{
			// Builds the XAML-declared content for this cell.
			InitializeComponent ();
		}
	}
}
