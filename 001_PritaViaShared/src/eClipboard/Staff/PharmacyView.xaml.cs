/*
 * Code-behind for a XAML view whose constructor loads the markup compiled at build time.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PharmacyView : ContentViewBase
	{
		public PharmacyView()
		{
			// Builds the controls declared in the XAML; without this call the view stays empty.
			this.InitializeComponent();
		}
	}
}
