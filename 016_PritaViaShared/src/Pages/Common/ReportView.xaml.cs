/*
 * Builds a ContentViewBase-derived view whose only work is loading its build-time-compiled XAML
 * layout.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportPage : ContentViewBase {
        public ReportPage() {
            // Generated from the XAML; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
