/*
 * Code-behind for a XAML view whose constructor only loads its compiled markup.
 */
using PritaVia.Shared.Services;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PharmaciesList : ContentViewBase
	{
		public PharmaciesList ()
		{
			// Builds the controls declared in XAML; without this call the view stays empty.
			InitializeComponent ();
		}
	}
}
