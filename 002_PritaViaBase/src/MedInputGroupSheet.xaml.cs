/*
 * Code-behind for a sheet view whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MedInputGroupSheet : SheetViewBase
	{
		public MedInputGroupSheet()
		{
			// Builds the XAML-declared elements, which are unusable until this runs.
			InitializeComponent ();
		}
	}
}
