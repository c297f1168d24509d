/*
 * Code-behind for a compiled XAML page; its constructor loads the page's markup.
 */
using WeldaNex;
using xCodeBaseStandard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Checkin {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutPage : PritaVia.Base.PageBase {
		public AboutPage() {
			// Builds the controls declared in the XAML file.
			InitializeComponent();
		}
	}
}
