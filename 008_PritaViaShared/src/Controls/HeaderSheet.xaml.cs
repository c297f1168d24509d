/*
 * Code-behind for a sheet view whose layout comes from XAML compiled at build time.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderSheet : SheetViewBase {
        public HeaderSheet() {
            // Builds the XAML-defined content; named child elements are unset until this runs.
            InitializeComponent();
        }
    }
}
