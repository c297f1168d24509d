/*
 * Code-behind for a sheet view whose XAML layout is compiled at build time and loaded when the
 * view is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignatureBoxSheet : SheetViewBase
    {
        public SignatureBoxSheet()
        {
            InitializeComponent();
        }
    }
}
