using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>The app's scrolling area.</summary>
	public class ODScrollView : ScrollView {
	}
}
