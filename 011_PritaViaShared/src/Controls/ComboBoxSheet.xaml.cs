/*
 * A sheet view with compiled XAML, whose constructor does nothing beyond loading its
 * markup-declared controls.
 */
using Xamarin.Forms;
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ComboBoxSheet : SheetViewBase
	{
		public ComboBoxSheet()
		{
			InitializeComponent();
		}
	}
}
