/*
 * Code-behind for a XAML-compiled view whose constructor only loads its markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PharmaciesList:ContentViewBase {
		
		public PharmaciesList() {
			// Builds the controls declared in the paired XAML file.
			InitializeComponent();
		}
	}
}
