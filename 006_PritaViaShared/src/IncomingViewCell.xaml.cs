/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from its build-compiled XAML
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[XamlFilePath("Controls\\Sms View Cells\\IncomingViewCell.xaml")]
	public partial class IncomingViewCell : ViewCell
	{
		public IncomingViewCell()
		{
			// Builds the XAML-declared views; without this call the cell shows nothing.
			InitializeComponent();
		}
	}
}
