/*
 * Signature box sheet view whose constructor only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SignatureBoxSheet : SheetViewBase
	{
		public SignatureBoxSheet()
		{
			InitializeComponent();
		}
	}
}
