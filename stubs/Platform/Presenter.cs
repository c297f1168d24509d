// Stand-in for the device's presenting of pages: shows the pages that the app sets (MainPage, modal pages, navigation, the
// popups of the Rg.Plugins.Popup stand-in) and tells them when they appear and disappear, as the Android platform does.
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Platform {
	///<summary>Which pages are on the screen: each newly shown page is enabled for the platform (so its alerts are sent) and gets Appearing; each page gone gets Disappearing.</summary>
	public static class Presenter {
		private static List<Page> _shown=new List<Page>();

		///<summary>Run when the main thread is idle: sends the appearing and disappearing of what changed since last time.</summary>
		public static void Update() {
			var shown=new List<Page>();
			Page main=Application.Current?.MainPage;
			Page page=main?.Navigation.ModalStack.LastOrDefault()??main;
			while(page!=null) {
				shown.Add(page);
				page=(page as IPageContainer<Page>)?.CurrentPage??(page as FlyoutPage)?.Detail;
			}
			shown.AddRange(Popups());
			foreach(Page gone in _shown.Except(shown).ToList()) {
				gone.SendDisappearing();
			}
			var appearing=shown.Except(_shown).ToList();
			_shown=shown;
			foreach(Page newPage in appearing) {
				newPage.IsPlatformEnabled=true;
				newPage.SendAppearing();
			}
			//As the device does, the page on the screen is laid out to the screen's size (its pages and views get their sizes).
			if(appearing.Count>0) {
				(main?.Navigation.ModalStack.LastOrDefault()??main)?.Layout(new Rectangle(Point.Zero,Device.Info.ScaledScreenSize));
			}
		}

		///<summary>Whether the page is on the screen.</summary>
		public static bool IsShown(Page page) {
			return _shown.Contains(page);
		}

		///<summary>The page on top: the top popup, else the top modal page, else the shown page of MainPage.</summary>
		public static Page CurrentPage {
			get {
				Page popup=Popups().LastOrDefault();
				if(popup!=null) {
					return popup;
				}
				Page main=Application.Current?.MainPage;
				Page page=main?.Navigation.ModalStack.LastOrDefault()??main;
				while(true) {
					switch(page) {
						case NavigationPage navigationPage: page=navigationPage.CurrentPage; continue;
						case TabbedPage tabbedPage: page=tabbedPage.CurrentPage; continue;
						case CarouselPage carouselPage: page=carouselPage.CurrentPage; continue;
						case FlyoutPage flyoutPage: page=flyoutPage.IsPresented ? flyoutPage.Flyout : flyoutPage.Detail; continue;
					}
					return page;
				}
			}
		}

		///<summary>The popup stack of the Rg.Plugins.Popup stand-in, bottom first.</summary>
		public static IEnumerable<Page> Popups() {
			return PopupNavigation.Instance.PopupStack;
		}
	}
}
