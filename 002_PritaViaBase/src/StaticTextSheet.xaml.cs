/*
 * Code-behind for another SheetViewBase sheet, whose constructor only builds the view from its
 * compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StaticTextSheet : SheetViewBase
    {
        public StaticTextSheet()
        {
            InitializeComponent();
        }
    }
}
