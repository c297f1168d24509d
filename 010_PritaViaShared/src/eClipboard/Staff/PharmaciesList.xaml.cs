/*
 * Code-behind for a compiled XAML content view with no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Shared;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class PharmaciesList : ContentViewBase
	{
		public PharmaciesList ()
		{
			// Builds the controls declared in the paired XAML; without it the view stays empty.
			InitializeComponent ();
		}
	}
}
