/*
 * A Xamarin.Forms list cell whose views come from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OutgoingViewCell : global::Xamarin.Forms.ViewCell
	{
		public OutgoingViewCell()
		{
			// Loads the cell's XAML-declared views; without this call the cell has no content.
			InitializeComponent();
		}
	}
}
