/*
 * Static text field view used as the selector's default static text template. Its constructor only
 * loads the XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StaticTextSheet : Base.SheetViewBase
	{
		public StaticTextSheet()
		{
			InitializeComponent();
		}
	}
}
