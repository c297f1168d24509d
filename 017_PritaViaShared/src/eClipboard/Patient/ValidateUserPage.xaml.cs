/*
 * Popup page whose compiled XAML layout binds to a ValidateUserVM that the caller supplies.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidateUserPage : PopupPageBase
    {
        public ValidateUserPage(ValidateUserVM viewModel)
        {
            InitializeComponent();
            // Set after InitializeComponent, so the elements built from XAML inherit this view
            // model for their bindings.
            this.BindingContext = viewModel;
        }
    }
}
