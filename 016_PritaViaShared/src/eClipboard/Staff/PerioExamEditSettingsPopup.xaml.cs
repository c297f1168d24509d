/*
 * Popup page that loads its compiled XAML layout, then binds it to the given settings view model.
 */
using PritaVia.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioExamEditSettingsPopup : PopupPageBase
    {
        public PerioExamEditSettingsPopup(PerioExamEditSettingsVM vm)
        {
            InitializeComponent();
            // XAML bindings on this page resolve against this view model.
            BindingContext = vm;
        }
    }
}
