/*
 * Code-behind for a compiled XAML view; the constructor only builds its markup-defined content.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FileListView : ContentViewBase {

		public FileListView()
		{
			// Without this call, the elements declared in the XAML are never created.
			InitializeComponent();
		}
	}
}
