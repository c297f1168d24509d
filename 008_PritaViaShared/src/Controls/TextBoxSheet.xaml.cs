/*
 * A sheet view whose layout is compiled from its paired XAML at build time.
 */
using Xamarin.Forms;
using WeldaNex;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using SheetFieldDef = WeldaNex.SheetFieldDef;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextBoxSheet : SheetViewBase
    {
        public TextBoxSheet() {

            // Builds the XAML-defined element tree; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
