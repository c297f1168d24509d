/*
 * Popup page whose XAML bindings read from the view model passed to its constructor.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProviderSelectPage : PopupPageBase
	{
		public ProviderSelectPage(ProviderSelectVM vm)
		{
			InitializeComponent();

			// Set after InitializeComponent, so the bindings the XAML just created resolve against
			// this view model.
			BindingContext = vm;
		}
	}
}
