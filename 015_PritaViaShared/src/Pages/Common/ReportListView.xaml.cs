/*
 * Code-behind for a XAML-compiled content view whose layout comes entirely from its markup.
 */
using PritaVia.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportListView : ContentViewBase {
        public ReportListView() {
            // Builds the view's elements from the compiled XAML before anything else touches them.
            InitializeComponent();
        }
    }
}
