/*
 * Sheet view whose content comes from build-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TextBoxSheet : SheetViewBase
	{
		public TextBoxSheet()
		{
			// Builds the XAML-declared content into this sheet.
			InitializeComponent();
		}
	}
}
