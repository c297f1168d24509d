/*
 * Popup page whose compiled XAML layout is built, then data-bound to the view model passed in.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Checkin {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ValidateUserPage : PopupPageBase {

		public ValidateUserPage(ValidateUserVM viewModel) {
			InitializeComponent();
			BindingContext = viewModel;
		}
	}
}
