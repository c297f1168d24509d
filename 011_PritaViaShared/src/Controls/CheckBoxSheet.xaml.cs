/*
 * A sheet view with compiled XAML, whose constructor only loads the controls its markup declares.
 */
using Xamarin.Forms;
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckBoxSheet : SheetViewBase
	{
		public CheckBoxSheet()
		{
			InitializeComponent();
		}
	}
}
