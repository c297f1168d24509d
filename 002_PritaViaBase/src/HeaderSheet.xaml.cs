/*
 * Code-behind for a sheet view whose layout is declared in build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderSheet : SheetViewBase
    {
        public HeaderSheet()
        {
            // Builds the XAML-declared layout, so named elements are null before this call.
            InitializeComponent();
        }
    }
}
