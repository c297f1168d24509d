using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.StyleSheets;
using WeldaNex;
using RenneRen;

namespace PritaVia.Shared.Pages.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TpRowGroupTemplate : PritaVia.Base.ContentViewBase {
	}
}
