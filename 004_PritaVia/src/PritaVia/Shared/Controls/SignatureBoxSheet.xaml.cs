/*
 * Code-behind for a SheetViewBase view whose constructor only builds its compiled XAML layout.
 */
using PritaVia.Base;
using PritaVia.Shared.Checkin.SheetVM;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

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
