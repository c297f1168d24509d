/*
 * Code-behind for a sheet view whose layout comes from compiled XAML.
 */
using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
	[Xamarin.Forms.Xaml.XamlCompilation (Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class TextAreaSheet : SheetViewBase
	{
		public TextAreaSheet()
		{
			// Builds the XAML-declared content; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
