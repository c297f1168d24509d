/*
 * Static text sheet view whose constructor only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StaticTextSheet : PritaVia.Base.SheetViewBase
	{
		public StaticTextSheet()
		{
			InitializeComponent();
		}
	}
}
