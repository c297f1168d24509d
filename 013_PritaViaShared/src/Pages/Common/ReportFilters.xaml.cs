/*
 * A popup page whose constructor only builds its layout from the compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportFilters : Base.PopupPageBase
    {
        public ReportFilters()
        {
            // This must run first, because controls named in the XAML stay null until it does.
            InitializeComponent();
        }
    }
}
