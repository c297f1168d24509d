/*
 * Code-behind for a view whose XAML markup is compiled at build time.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PharmaciesList : ContentViewBase
	{
		public PharmaciesList()
		{
			// Loads the XAML content; named elements stay null until this call runs.
			InitializeComponent();
		}
    }
}
