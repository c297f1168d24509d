/*
 * Code-behind for a compiled-XAML page derived from PageBase, with no logic beyond loading markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckinPage : PritaVia.Base.PageBase
	{
		public CheckinPage ()
		{
			// Builds the controls declared in the XAML; named elements are null until this runs.
			InitializeComponent ();
		}
	}
}
