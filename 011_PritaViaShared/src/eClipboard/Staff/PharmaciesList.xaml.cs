/*
 * Code-behind for a XAML-defined view whose constructor loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PharmaciesList : PritaVia.Base.ContentViewBase
    {
		public PharmaciesList ()
		{
			// Without this call, none of the XAML content appears.
			InitializeComponent ();
		}
	}
}
