/*
 * A sheet view whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextBoxSheet : SheetViewBase
    {
        public TextBoxSheet()
        {
            // Builds the XAML-declared elements; without this call the sheet would stay empty.
            InitializeComponent();
        }
    }
}
