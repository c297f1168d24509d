/*
 * Code-behind for a SheetViewBase sheet; its constructor runs base setup first, then builds the
 * layout from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SignatureBoxSheet : SheetViewBase
	{
		public SignatureBoxSheet() : base()
		{
			InitializeComponent();
		}
	}
}
