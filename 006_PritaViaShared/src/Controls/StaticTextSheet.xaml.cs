/*
 * Sheet view deriving from SheetViewBase whose constructor loads its XAML-compiled layout after
 * the base constructor has run.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StaticTextSheet : SheetViewBase
	{
		public StaticTextSheet() : base()
		{
			InitializeComponent();
		}
	}
}
