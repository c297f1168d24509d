/*
 * A PageBase page with compiled XAML whose constructor only builds its markup.
 */
using TelbeTixDataAccessLayer;

using PritaVia.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutPage : PageBase
	{
		public AboutPage ()
		{
			// Builds the controls declared in the XAML; named elements exist only after this call.
			InitializeComponent ();
		}
	}
}
