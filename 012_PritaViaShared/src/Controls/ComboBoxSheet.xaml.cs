/*
 * A SheetViewBase subclass whose visual content comes from its compiled XAML markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComboBoxSheet:SheetViewBase {
        public ComboBoxSheet() {
            // Loads the markup-defined children; later code relies on them being built.
            InitializeComponent();
        }
    }
}
