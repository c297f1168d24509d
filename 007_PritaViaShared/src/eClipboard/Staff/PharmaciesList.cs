/*
 * Xamarin.Forms view whose layout comes from XAML compiled at build time; constructing it only
 * loads that layout.
 */
using PritaVia.Base;
using WeldaNex.eClipboard.Xam;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PharmaciesList:ContentViewBase {
		public PharmaciesList() {
			// Builds the children declared in XAML, so named elements stay null until this call
			// runs.
			InitializeComponent();
		}
	}
}
