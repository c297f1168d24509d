/*
 * Code-behind for a XAML-compiled content view whose constructor only loads its markup.
 */
using PritaVia.Shared.Pages.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsView : PritaVia.Base.ContentViewBase
	{
		public SettingsView()
		{
			InitializeComponent();
		}
	}
}
