/*
 * Popup page that loads its compiled XAML layout and binds it to the supplied view model.
 */
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Checkin {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ValidateUserPage : PritaVia.Base.PopupPageBase {
		public ValidateUserPage (ValidateUserVM viewModel) {
			InitializeComponent ();
			BindingContext = viewModel;
		}
	}
}
