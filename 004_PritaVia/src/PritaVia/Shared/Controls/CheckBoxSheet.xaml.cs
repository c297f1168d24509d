/*
 * Code-behind for a sheet view whose XAML markup is compiled at build time.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBoxSheet : SheetViewBase
    {
        public CheckBoxSheet()
        {
            // Builds the XAML-declared content; without it the sheet stays empty.
            InitializeComponent();
        }
    }
}
