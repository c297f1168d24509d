/*
 * Builds a compiled XAML page whose bindings read from the view model handed to its constructor.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Start.Shared
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ForgotPasswordPage : PageBase
	{
		public ForgotPasswordPage(ForgotPasswordVM vm)
		{
			InitializeComponent();
			// Bindings declared in the page's XAML resolve against this view model.
			BindingContext = vm;
		}
	}
}
