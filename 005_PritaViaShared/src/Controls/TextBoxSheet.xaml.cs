/*
 * Code-behind for a sheet view whose XAML markup is compiled at build time.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TextBoxSheet : SheetViewBase
	{
		public TextBoxSheet ()
		{
			// Builds the controls declared in the XAML; named elements are unset until it runs.
			InitializeComponent ();
		}
	}
}
