/*
 * Code-behind for a XAML-compiled page that only loads its declared markup.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckinPage : PageBase
	{
		public CheckinPage()
		{
			// Builds the controls declared in the paired XAML file.
			InitializeComponent();
		}
	}
}
