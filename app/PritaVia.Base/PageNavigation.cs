using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>What the NavigationManager asks of the app: its main page, and the popups shown over it (Rg.Plugins.Popup). The pushes and pops
	///of pages and modals are done by the NavigationManager on the page's navigation; here they need nothing more.</summary>
	public class PageNavigation : IPageNavigation {
		public Page MainPage {
			get => Application.Current.MainPage;
			set => Application.Current.MainPage=value;
		}

		public Task PushPopupage(PopupPage page) {
			return PopupNavigation.Instance.PushAsync(page);
		}

		///<summary>Pops the given popup, or the top one when none is given.</summary>
		public Task PopPopupPage(PopupPage page=null) {
			if(page!=null) {
				return PopupNavigation.Instance.RemovePageAsync(page);
			}
			return PopupNavigation.Instance.PopAsync();
		}

		public Task PushModalPage(Page page) {
			return Task.CompletedTask;
		}

		public Task PopModalPage(Page page) {
			return Task.CompletedTask;
		}

		public Task PushPage(Page page) {
			return Task.CompletedTask;
		}

		public Task PopPage(Page page) {
			return Task.CompletedTask;
		}
	}
}
