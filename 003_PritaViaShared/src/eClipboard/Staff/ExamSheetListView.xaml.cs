/*
 * Code-behind for a XAML view whose constructor only loads its markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ExamSheetListView : ContentViewBase {
		public ExamSheetListView() {
			// Named XAML elements stay null until this call returns.
			InitializeComponent();
		}
	}
}
