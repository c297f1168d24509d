/*
 * Code-behind for the view that StaticTextTemplate builds by default; construction only loads
 * compiled XAML.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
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
