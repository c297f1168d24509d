/*
 * Code-behind for a Xamarin.Forms view whose layout comes from its build-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PharmacyView : PritaVia.Base.ContentViewBase
	{
		public PharmacyView ()
		{
			// Builds the XAML-declared controls, so named elements are unset until this runs.
			InitializeComponent ();
		}
	}
}
