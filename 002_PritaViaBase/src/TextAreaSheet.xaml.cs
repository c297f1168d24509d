/*
 * Code-behind for a SheetViewBase sheet whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextAreaSheet : SheetViewBase
    {
        public TextAreaSheet()
        {
            // Builds the XAML-declared elements, which stay unset until this call runs.
            InitializeComponent();
        }
    }
}
