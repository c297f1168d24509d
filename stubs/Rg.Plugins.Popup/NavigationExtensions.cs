// Stands in for Rg.Plugins.Popup's navigation extensions (package not served here): a page's Navigation shows and removes
// popups through PopupNavigation.
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions {
	public static class NavigationExtension {
		public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true) {
			return PopupNavigation.Instance.PushAsync(page, animate);
		}

		public static Task PopPopupAsync(this INavigation sender, bool animate = true) {
			return PopupNavigation.Instance.PopAsync(animate);
		}
	}
}
