/*
 * Code-behind for a compiled XAML page whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutPage : PageBase
	{		
		public AboutPage()
		{
			InitializeComponent();
		}
	}
}
