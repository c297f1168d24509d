/*
 * A Xamarin.Forms view whose whole layout comes from its XAML, compiled at build time.
 */
using PritaVia.Base;
using WeldaNex;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SecuritySettings : ContentViewBase {
		public SecuritySettings() {
			// Builds the controls declared in the XAML; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
