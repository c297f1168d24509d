/*
 * A SheetViewBase subclass whose layout comes from XAML compiled at build time, loaded when
 * constructed.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBoxGroupSheet : SheetViewBase
    {
        public CheckBoxGroupSheet()
        {
            InitializeComponent();
        }
    }
}
