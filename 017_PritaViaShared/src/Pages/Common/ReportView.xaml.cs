/*
 * Code-behind whose constructor only builds this class's content from its compiled XAML markup.
 */
using Xamarin.Forms;
using WeldaNex;
using PritaVia.Base;
using static Xamarin.Forms.DataGrid.DataGrid;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReportPage : ContentViewBase{
		public ReportPage () {
			InitializeComponent();
		}
	}
}
