/*
 * Code-behind for a view whose layout is defined in XAML compiled at build time.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SecuritySettings : ContentViewBase
	{
		public SecuritySettings()
		{
			// Builds the XAML-defined child elements; without this call the view stays empty.
			InitializeComponent();
		}
	}
}
