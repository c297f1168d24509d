/*
 * A SheetViewBase subclass whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComboBoxSheet : SheetViewBase
    {
        public ComboBoxSheet()
        {
            // Creates the XAML-declared elements before any named element is usable.
            InitializeComponent();
        }
    }
}
