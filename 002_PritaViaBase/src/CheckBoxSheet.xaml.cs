/*
 * A SheetViewBase subclass whose content is declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBoxSheet : SheetViewBase
    {
        public CheckBoxSheet()
        {
            // Builds the elements declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
