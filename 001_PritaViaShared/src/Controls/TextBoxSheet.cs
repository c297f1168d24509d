/*
 * A sheet view whose layout comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TextBoxSheet : SheetViewBase
	{
		public TextBoxSheet()
		{
			// Builds the XAML-defined content; without it the sheet stays empty.
			InitializeComponent ();
		}
	}
}
