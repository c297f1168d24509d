/*
 * Code-behind for a compiled XAML settings view that only loads its markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.MobileWeb {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsView : ContentViewBase {
		public SettingsView() {
			InitializeComponent();
		}
	}
}
