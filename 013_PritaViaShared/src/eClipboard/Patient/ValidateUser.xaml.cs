/*
 * Popup page built from compiled XAML, with its bindings reading from the view model the caller
 * passes in.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidateUserPage : PopupPageBase {
        
        public ValidateUserPage(ValidateUserVM viewModel) {
            this.InitializeComponent();
            // Every binding on the page uses this view model as its source.
            this.BindingContext=viewModel;
        }
    }
}
