/*
 * A sheet view derived from SheetViewBase, with its layout defined in compiled XAML.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBoxSheet:SheetViewBase {
        public CheckBoxSheet() {
            // Builds the XAML-defined elements, which must exist before anything uses them.
            InitializeComponent();
        }
    }
}
