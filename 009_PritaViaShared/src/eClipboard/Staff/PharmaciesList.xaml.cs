/*
 * Code-behind for a XAML view, compiled at build time, that adds no logic beyond loading its
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using WeldaNex;
using static WeldaNex.UI.SpeedButtonElements;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PharmaciesList : ContentViewBase {
		public PharmaciesList() {
			// Builds the element tree declared in the XAML; without this call the view stays
			// empty.
			InitializeComponent();
		}
	}
}
