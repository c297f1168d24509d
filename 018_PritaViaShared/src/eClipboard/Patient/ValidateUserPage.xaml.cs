/*
 * Popup page that builds its compiled XAML layout and binds it to the supplied view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ValidateUserPage : PritaVia.Base.PopupPageBase {
		public ValidateUserPage(ValidateUserVM viewModel) {
			InitializeComponent();
			BindingContext = viewModel;
		}
	}
}
