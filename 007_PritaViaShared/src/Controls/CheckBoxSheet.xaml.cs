/*
 * A SheetViewBase subclass whose constructor loads its layout from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBoxSheet : SheetViewBase
    {
        public CheckBoxSheet()
        {
            InitializeComponent();
        }
    }
}
