/*
 * Popup page built from compiled XAML that uses the supplied ValidateUserVM as its binding
 * context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ValidateUserPage : Base.PopupPageBase {
		public ValidateUserPage (ValidateUserVM viewModel) {
			InitializeComponent();
			// Assigned after InitializeComponent, so the elements built from the XAML inherit this
			// context.
			BindingContext = viewModel;
		}
	}
}
