/*
 * Popup page whose compiled XAML views bind to the view model passed into its constructor.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Checkin {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ValidateUserPage : PopupPageBase {

		public ValidateUserPage(ValidateUserVM viewModel) {
			InitializeComponent();

			// Set after InitializeComponent so the created child elements inherit this binding
			// context.
			BindingContext = viewModel;
		}

	}
}
