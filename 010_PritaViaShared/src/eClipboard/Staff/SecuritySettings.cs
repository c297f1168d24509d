/*
 * Declares a XAML-compiled content view whose constructor only builds the layout from its markup.
 */
using System.Runtime.CompilerServices;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SecuritySettings : ContentViewBase
	{
        public SecuritySettings()
		{
			// Loads the compiled XAML; the named child elements exist only after this call.
			InitializeComponent ();
		}
    }
}
