/*
 * Popup page that loads its compiled XAML and binds it to the ProviderSelectVM that the caller
 * supplies.
 */
using PritaVia.Base;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProviderSelectPage : PopupPageBase
	{
        public ProviderSelectPage(ProviderSelectVM vm)
		{
			InitializeComponent ();
            // InitializeComponent has already built the elements, so their bindings resolve
            // against vm when it is set here.
            BindingContext = vm;
		}
    }
}
