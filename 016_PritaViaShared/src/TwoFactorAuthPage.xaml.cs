/*
 * Builds the page's compiled XAML layout and binds it to a view model supplied by the caller.
 */
using CodeBaseStandard;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TwoFactorAuthPage : PageBase
	{
		public TwoFactorAuthPage(TwoFactorAuthVM vm)
		{
			InitializeComponent();
			// XAML bindings on this page and its child elements resolve against this passed-in
			// instance.
			BindingContext = vm;
		}
	}
}
