/*
 * Code-behind for a view whose XAML markup is compiled at build time.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportPage : ContentViewBase
    {
        public ReportPage()
        {
            // Builds the elements declared in the XAML.
            InitializeComponent();
        }
    }
}
