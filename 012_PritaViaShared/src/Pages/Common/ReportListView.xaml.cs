/*
 * Code-behind for a XAML-compiled content view; its constructor only loads the layout declared in
 * markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportListView : PritaVia.Base.ContentViewBase
    {
        public ReportListView()
        {
            // Builds the element tree from the paired XAML; without this call the view has no
            // content.
            InitializeComponent();
        }
    }
}
