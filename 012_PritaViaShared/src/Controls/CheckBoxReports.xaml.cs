/*
 * Code-behind for a reusable Xamarin.Forms view whose content is declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]		
	public partial class CheckBoxReports : ContentView {
		public CheckBoxReports() {
			InitializeComponent();
		}
	}
}
