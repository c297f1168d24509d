/*
 * Popup page built from compiled XAML whose bindings read from the view model handed to the
 * constructor.
 */
using PritaVia.Base;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ValidateUserPage:PopupPageBase {
		public ValidateUserPage(ValidateUserVM viewModel) {
			InitializeComponent();
			// Set after InitializeComponent, so the bindings declared in the XAML already exist
			// and pick up this context.
			BindingContext=viewModel;
		}
	}
}
