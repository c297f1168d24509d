/*
 * Code-behind for a sheet view whose layout is defined in compiled XAML.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextAreaSheet : SheetViewBase
    {
        public TextAreaSheet()
        {
            // Builds the controls declared in the paired XAML; without it the sheet shows nothing.
            InitializeComponent();
        }
    }
}
