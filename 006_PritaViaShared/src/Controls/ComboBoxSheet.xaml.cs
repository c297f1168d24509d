/*
 * Code-behind that builds a SheetViewBase-derived sheet from its compiled XAML markup when
 * constructed.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComboBoxSheet : SheetViewBase
    {
        public ComboBoxSheet()
        {
            // Builds the XAML-declared elements; any x:Name fields stay null until this call runs.
            InitializeComponent();
        }
    }
}
