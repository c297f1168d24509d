/*
 * Code-behind for a XAML content view; its markup is compiled at build time and loaded on
 * construction.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportListView : ContentViewBase
    {
        public ReportListView()
        {
            // Creates the elements declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
