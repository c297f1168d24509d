/*
 * Shows a compiled-XAML popup page whose bindings take their values from the ValidateUserVM the
 * caller supplies.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation( XamlCompilationOptions.Compile )]
    public partial class ValidateUserPage : PritaVia.Base.PopupPageBase {
		public ValidateUserPage( ValidateUserVM viewModel ) {
			InitializeComponent();
			this.BindingContext=viewModel;
		}
	}
}
