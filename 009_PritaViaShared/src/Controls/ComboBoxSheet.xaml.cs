/*
 * Code-behind for a compiled XAML sheet view whose only logic is loading its markup in the
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComboBoxSheet : Base.SheetViewBase
    {
        public ComboBoxSheet()
        {
            InitializeComponent();
        }
    }
}
