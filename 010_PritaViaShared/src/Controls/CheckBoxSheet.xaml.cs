/*
 * Code-behind for a sheet view whose layout is defined in compiled XAML.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBoxSheet : Base.SheetViewBase
    {
        public CheckBoxSheet()
        {
            // Builds the XAML-defined visual tree for this sheet.
            InitializeComponent();
        }
    }
}
