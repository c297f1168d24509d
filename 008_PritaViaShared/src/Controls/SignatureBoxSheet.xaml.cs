/*
 * Signature box field view that the selector returns for signature fields. Its constructor only
 * loads the compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Shared.eClipboard.Patient.SheetVM;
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
