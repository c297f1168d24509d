/*
 * Code-behind for a Xamarin.Forms content view whose XAML markup is compiled at build time.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportListView : PritaVia.Base.ContentViewBase
    {
        public ReportListView()
        {
            // Builds the elements declared in the paired XAML; they don't exist before this call.
            InitializeComponent();
        }
    }
}
