/*
 * Popup page whose compiled XAML markup binds to the view model handed to its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;

using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared.Pages.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperatoryPreviewPopup : PopupPageBase
    {
        public OperatoryPreviewPopup(OperatoryPreviewVM vm)
        {
            InitializeComponent();
            // Set after the XAML loads, so its bindings resolve against this view model.
            BindingContext = vm;
        }
    }
}
