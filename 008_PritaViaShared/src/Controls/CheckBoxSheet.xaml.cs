/*
 * Code-behind for a SheetViewBase view whose layout is compiled from XAML.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckBoxSheet : SheetViewBase
	{
		public CheckBoxSheet()
		{
			// Builds the XAML-defined content, so it must run first in the constructor.
			InitializeComponent();
		}
	}
}
