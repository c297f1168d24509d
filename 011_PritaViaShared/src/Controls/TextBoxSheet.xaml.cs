/*
 * A sheet control whose contents come entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TextBoxSheet : SheetViewBase
	{
		public TextBoxSheet() : base ()
		{
			// Builds the XAML-declared children once the base constructor has run.
			InitializeComponent();
		}
	}
}
