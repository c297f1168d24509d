/*
 * Code-behind for a popup page that builds its XAML-defined controls and binds them to the
 * supplied view model.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidateUserPage : PritaVia.Base.PopupPageBase
    {
        public ValidateUserPage(ValidateUserVM viewModel)
        {
            InitializeComponent();
            // Bindings declared in the page's XAML resolve against this view model.
            BindingContext = viewModel;
        }
    }
}
