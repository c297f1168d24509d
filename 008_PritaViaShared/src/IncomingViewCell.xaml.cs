/*
 * Code-behind for a Xamarin.Forms list cell whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IncomingViewCell : ViewCell {
		public IncomingViewCell() {
			// Builds the cell's views from its XAML.
			InitializeComponent();
		}
	}
}
