using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>The app's search field (SearchCommand runs the search).</summary>
	public class ODSearchBar : SearchBar {
	}
}
