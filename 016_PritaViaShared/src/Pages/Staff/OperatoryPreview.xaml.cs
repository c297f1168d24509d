/*
 * Displays a popup page built from its compiled XAML, with the view model passed to the
 * constructor set as the binding context for its controls.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using WeldaNex;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Services;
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
            BindingContext = vm;
        }
    }
}
