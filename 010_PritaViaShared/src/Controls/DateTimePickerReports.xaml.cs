/*
 * Code-behind for a XAML view deriving from ContentViewBase; its constructor only loads the
 * compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DateTimePickerReports : ContentViewBase {
		public DateTimePickerReports() {
			InitializeComponent();
		}
	}
}
