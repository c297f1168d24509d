/*
 * Code-behind for a XAML-defined sheet view whose constructor only loads its markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ComboBoxSheet : SheetViewBase
	{
		public ComboBoxSheet()
		{
			// Builds the XAML-declared elements, which stay unset until this runs.
			InitializeComponent();
		}
	}
}
