/*
 * A PageBase-derived page whose layout and content come entirely from its XAML, compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutPage : PageBase {
		#region CONSTRUCTORS
		public AboutPage () {
			// Builds the controls declared in XAML; named elements stay null until this call runs.
			InitializeComponent ();
		}// CONSTRUCTORS
		#endregion CONSTRUCTORS
	}
}
