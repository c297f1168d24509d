/*
 * Code-behind for a compiled XAML view whose constructor only loads its markup.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ExamSheetListView : ContentViewBase {
		public ExamSheetListView() {
			// Builds the controls declared in the paired XAML file.
			InitializeComponent();
		}
	}
}
