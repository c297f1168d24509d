/*
 * A Xamarin.Forms page built from precompiled XAML, with no logic beyond loading its layout.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WeldaNex;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckinPage:PageBase{
		public CheckinPage() {
			// Builds the controls declared in the page's XAML; without this call the page stays
			// empty.
			InitializeComponent();
		}
	}
}
