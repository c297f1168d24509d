/*
 * Popup page that builds its compiled XAML layout and binds it to a supplied ProviderSelectVM.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProviderSelectPage : PopupPageBase
	{
		public ProviderSelectPage (ProviderSelectVM vm)
		{
			InitializeComponent ();
			// Bindings declared in the XAML take their values from vm.
			BindingContext = vm;
		}
	}
}
