/*
 * Shows a popup page whose XAML-declared controls bind to the view model passed into its
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Shared;
using CodeBase;
using PritaVia.Base;
using WeldaNex;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioExamEditSettingsPopup : PopupPageBase
    {
        public PerioExamEditSettingsPopup(PerioExamEditSettingsVM vm)
        {
            InitializeComponent();
            // Bindings declared in the page's XAML resolve against this view model unless they
            // name their own source.
            BindingContext = vm;
        }
    }
}
