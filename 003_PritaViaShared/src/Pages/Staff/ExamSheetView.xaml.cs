/*
 * Code-behind for a compiled XAML view; its constructor only builds the markup-declared elements.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ExamSheetView : ContentViewBase
    {
        public ExamSheetView()
        {
            InitializeComponent();
        }
    }
}
