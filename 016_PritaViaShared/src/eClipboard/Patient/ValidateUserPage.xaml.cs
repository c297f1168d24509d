/*
 * Builds a compiled-XAML popup page whose bindings read from the ValidateUserVM handed to its
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ValidateUserPage : PopupPageBase {

		public ValidateUserPage(ValidateUserVM viewModel) {
			InitializeComponent ();
			// The controls' bindings resolve against this view model.
			BindingContext = viewModel;
		}
	}
}
