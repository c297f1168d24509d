/*
 * Code-behind for a compiled XAML sheet view; its constructor only loads the markup-defined
 * content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBoxSheet : Base.SheetViewBase
    {
        public CheckBoxSheet()
        {
            InitializeComponent();
        }
    }
}
