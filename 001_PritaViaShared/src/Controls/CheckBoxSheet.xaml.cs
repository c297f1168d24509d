/*
 * Sheet view on SheetViewBase, built at construction from its XAML, which is compiled at build
 * time rather than parsed at runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Controls {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBoxSheet : SheetViewBase {
        public CheckBoxSheet() {
            InitializeComponent();
        }
    }
}
