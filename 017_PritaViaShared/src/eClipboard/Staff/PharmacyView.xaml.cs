/*
 * Code-behind for a view whose layout comes entirely from its XAML markup, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PharmacyView : Base.ContentViewBase
	{
		public PharmacyView ()
		{
			// Builds the XAML-declared controls, so named elements stay null until this runs.
			InitializeComponent ();
		}
	}
}
