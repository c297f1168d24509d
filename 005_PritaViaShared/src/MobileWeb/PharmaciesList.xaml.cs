/*
 * XAML-compiled view on ContentViewBase whose constructor only loads its markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.MobileWeb
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PharmaciesList : ContentViewBase
	{
		public PharmaciesList()
		{
			// Builds the elements declared in the paired XAML.
			InitializeComponent();
		}
	}
}
