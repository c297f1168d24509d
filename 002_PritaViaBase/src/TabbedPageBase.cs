/*
 * A tabbed page whose tabs are named by values of the enum T. SetTabPages wraps each page in a
 * navigation page, records its tab value and registers the tabs with NavigationManager. Each
 * change to a known tab is pushed on TabStack, and the back button walks that stack to return to
 * earlier tabs. Dialogs from the bound view model are shown by this page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace PritaVia.Base {
	public class TabbedPageBase<T> : TabbedPage
		where T : struct, Enum {

		/// <summary>
		/// History of visited tabs, newest on top. The same tab can appear more than once.
		/// </summary>
		protected Stack<T> TabStack { get; private set; } = new Stack<T>();

		Dictionary<NavigationPage, T> _dictTabbedPages = new Dictionary<NavigationPage, T>();

		public TabbedPageBase() {
			this.Resources = new PritaViaResourceDictionary();

			// Turns off swiping between tabs on Android.
			Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetIsSwipePagingEnabled(this.On<Xamarin.Forms.PlatformConfiguration.Android>(), false);

			// Runs here for a context already set and again on every change, so a later view model
			// also gets the dialog routing.
			this.SetVMActions(this.BindingContext);

			BindingContextChanged += this.TabbedPageBase_BindingContextChanged;
		}

		private void TabbedPageBase_BindingContextChanged(object sender, EventArgs e) {
			this.SetVMActions(this.BindingContext);
		}

		void SetVMActions(object vm) {
			if (vm == null)
				return;

			if (vm is ViewModelBase vmb) {
				vmb.SetDisplayActionSheetAction((title, cancel, destruction, extraButtons) => this.DisplayActionSheet(title, cancel, destruction, extraButtons));
				vmb.SetDisplayAlertFunc((title, message, cancel) => this.DisplayAlert(title, message, cancel));
				vmb.SetDisplayAlertAcceptFunc((title, message, accept, cancel) => this.DisplayAlert(title, message, accept, cancel));
			}
		}

		protected override void OnCurrentPageChanged() {
			if (this.CurrentPage is NavigationPage np) {
				if (this._dictTabbedPages.TryGetValue(np, out T val)) {
					this.TabStack.Push(val);
					NavigationManager.Inst.SetCurrentTabbedPage(val);
				}
			}

			base.OnCurrentPageChanged();
		}

		void SetSelectedTabIcon() {
			foreach (Page tabpage in this.Children) {
				Boolean isSelectedPage = tabpage == this.CurrentPage;

				if (tabpage.IconImageSource is FileImageSource fis) {
					String iconfile = fis.File;
					// Strips the selected suffix first so the name can be rebuilt either way. For
					// example, home_selected.png on an unselected tab becomes home.png, and
					// home.png on the selected tab becomes home_selected.png.
					String baseFile = iconfile.Replace("_selected.png", ".png");

					String fileToUse = isSelectedPage ? baseFile.Replace(".png", "_selected.png") : baseFile;

					if (fileToUse != iconfile) {
						tabpage.IconImageSource = ImageSource.FromFile(fileToUse);
					}
				} else continue;
			}
		}

		/// <summary>
		/// Acts only at the root of the current tab's stack. The top entry is the current tab and
		/// is dropped; then the one before it is popped and selected, and the press is consumed.
		/// After visiting A then B, back returns to A. With no earlier tab, the default handling
		/// runs.
		/// </summary>
		protected override bool OnBackButtonPressed() {
			if (this.CurrentPage is NavigationPage np && np.RootPage == np.CurrentPage) {
				if (this.TabStack.Any()) this.TabStack.Pop();

				if (this.TabStack.Any()) {
					NavigationManager.Inst.SetCurrentTabbedPage(this.TabStack.Pop());
					return true;
				}
			}
			return base.OnBackButtonPressed();
		}

		protected void SetTabPages(params Tuple<Page, T, string>[] pages) {
			foreach (var pg in pages) {
				var newnp = PageBase.ToNavPage(pg.Item1, pg.Item2, pg.Item3);
				this._dictTabbedPages.Add(newnp, pg.Item2);
			}

			NavigationManager.Inst.SetTabbedMasterPage(this, this._dictTabbedPages.Select(x => Tuple.Create(x.Key, (Enum)x.Value)).ToArray());
		}
	}
}
