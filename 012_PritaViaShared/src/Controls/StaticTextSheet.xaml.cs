/*
 * Code-behind for a compiled XAML sheet view that adds no logic beyond loading its layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StaticTextSheet : PritaVia.Base.SheetViewBase
    {
        public StaticTextSheet()
        {
            InitializeComponent();
        }
    }
}
