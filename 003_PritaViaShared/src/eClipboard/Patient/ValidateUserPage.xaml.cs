/*
 * Popup page whose compiled XAML layout binds to the view model passed to its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ValidateUserPage : PritaVia.Base.PopupPageBase
	{

		public ValidateUserPage(ValidateUserVM viewModel)
		{
			InitializeComponent();
			BindingContext = viewModel;

		}
	}
}
