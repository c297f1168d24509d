/*
 * Builds the page's XAML-compiled UI and binds it to the view model passed into the constructor.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Start.Shared
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ForgotUserNamePage : PageBase
	{
		public ForgotUserNamePage(ForgotUserNameVM viewModel)
		{
			InitializeComponent();
			// Bindings declared in the XAML read from this view model.
			this.BindingContext = viewModel;
		}
	}
}
