/*
 * Popup page that builds its compiled XAML layout and binds it to the supplied ValidateUserVM.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ValidateUserPage:PopupPageBase
	{
		public ValidateUserPage (ValidateUserVM viewModel) {
			InitializeComponent();
			// Set after InitializeComponent, so the controls it created inherit this view model
			// for their bindings.
			BindingContext=viewModel;
		}
	}
}
