/*
 * Code-behind for a ContentViewBase-derived view whose layout is declared in compiled XAML.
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
