/*
 * Popup page whose XAML is compiled at build time and bound to a supplied OperatoryPreviewVM.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperatoryPreviewPopup : PopupPageBase
    {
        public OperatoryPreviewPopup(OperatoryPreviewVM vm)
        {
            InitializeComponent();
            // Set after InitializeComponent, so the elements built from XAML already exist and
            // inherit vm as their binding source.
            base.BindingContext = vm;
        }
    }
}
