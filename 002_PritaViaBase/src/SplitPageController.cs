/*
 * Builds the pages for a list screen and its detail screen, and uses the device idiom to decide
 * whether they share one split page or sit on separate pages. GetPrimaryPage creates the primary
 * view model. On tablet or desktop it also builds a SplitPage holding both views and keeps it in
 * _splitPage. OpenSecondaryPage later swaps a new secondary view model into that page, or on
 * phones pushes a page of its own. Dialogs from each view model created here are routed to
 * _splitPage. IsOpen and the context getters find pages already shown through NavigationManager.
 */
using System;

using Device = Xamarin.Forms.Device;
using Xamarin.Forms;
using System.Linq;
using System.Threading.Tasks;
using static Xamarin.Forms.BindableProperty;

namespace PritaVia.Base {
	public class SplitPageController<VB1, VB2, VM1, VM2, T1> : ISplitPageController<T1>
		where VB1 : ContentViewBase, new()
		where VB2 : ContentViewBase, new()
		where VM1 : ViewModelListBase<T1>, new()
		where VM2 : ViewModelBase, ISingleSelectionView<T1>, new()
		where T1 : class {
		public String PagePrimaryTitle { get; set; }
		public Boolean IsClinical { get; set; }

		/// <summary>
		/// Gives the title of a pushed secondary page. When this is unset or returns null, the
		/// item's ToString is used.
		/// </summary>
		public Func<T1, string> GetSelectedItemTitle;
		public Func<VM1> CreateVM1Override = null;
		public Func<VM2> CreateVM2Override = null;

		/// <summary>
		/// Checked first in GetPrimaryPage. When it yields an object whose DoUseOverridePage is
		/// true, that page is returned as is and no view model is built.
		/// </summary>
		public Func<SplitPageConditionalViewOverride> PrimaryPageOverride = null;

		/// <summary>
		/// Set only by the split path of GetPrimaryPage. OpenSecondaryPage's split path and the
		/// explicit dialog methods read it, so they rely on a split page having been built first.
		/// </summary>
		SplitPage _splitPage;

		public SplitPageController() {
		}

		public Page GetPrimaryPage(Func<T1, Task> onItemSelected = null, Boolean forceSinglePage = false) {
			return this.GetPrimaryPage(out _, onItemSelected: onItemSelected, forceSinglePage: forceSinglePage);
		}
		/// <summary>
		/// forceSinglePage makes tablets and desktops take the phone path, which returns a plain
		/// page holding only the primary view.
		/// </summary>
		public Page GetPrimaryPage(out VM1 vmPrimaryPage, Func<T1, Task> onItemSelected = null, Boolean forceSinglePage = false) {
			var handleOverridePage = this.PrimaryPageOverride?.Invoke();
			if (handleOverridePage != null && handleOverridePage.DoUseOverridePage) {
				vmPrimaryPage = default(VM1);
				return handleOverridePage.PrimaryPage;
			} else if (Device.Idiom.In(TargetIdiom.Tablet, TargetIdiom.Desktop) && !forceSinglePage) {
				vmPrimaryPage = this.CreateVM1(onItemSelected: onItemSelected);

				var vm2 = this.CreateVM2();

				this._splitPage = new SplitPage(viewPrimary: new VB1(), viewSecondary: new VB2()) {
					BindingContext = new SplitPageVM<VM1, VM2>(vmPrimaryPage, vm2),
					Title = this.PagePrimaryTitle,
				};

				this._splitPage.IsClinical = this.IsClinical;


				// Dialogs from both child view models are shown by the split page, the page that
				// hosts their content views.
				vmPrimaryPage.SetDisplayActionSheetAction((title, cancel, destruction, extraButtons) => this._splitPage.DisplayActionSheet(title, cancel, destruction, extraButtons));
				vmPrimaryPage.SetDisplayAlertFunc((title, message, cancel) => this._splitPage.DisplayAlert(title, message, cancel));
				vmPrimaryPage.SetDisplayAlertAcceptFunc((title, message, accept, cancel) => this._splitPage.DisplayAlert(title, message, accept, cancel));
				vm2.SetDisplayActionSheetAction((title, cancel, destruction, extraButtons) => this._splitPage.DisplayActionSheet(title, cancel, destruction, extraButtons));
				vm2.SetDisplayAlertFunc((title, message, cancel) => this._splitPage.DisplayAlert(title, message, cancel));
				vm2.SetDisplayAlertAcceptFunc((title, message, accept, cancel) => this._splitPage.DisplayAlert(title, message, accept, cancel));

				return this._splitPage;
			} else {
				vmPrimaryPage = this.CreateVM1(onItemSelected: onItemSelected);
				return new EmptyContentPage(new VB1()) {
					BindingContext = vmPrimaryPage,
					Title = this.PagePrimaryTitle,
					IsClinical = this.IsClinical,
				};
			}
		}
		/// <summary>
		/// Both branches link the view model back to this controller and to the selection callback.
		/// Only the way the instance is made differs.
		/// </summary>
		VM1 CreateVM1(Func<T1, Task> onItemSelected) {
			if (this.CreateVM1Override != null) {
				VM1 val = this.CreateVM1Override();
				val.ViewController = this;
				val.OnItemSelected = onItemSelected;
				return val;
			} else {
				VM1 val = new VM1();
				val.ViewController = this;
				val.OnItemSelected = onItemSelected;
				return val;
			}
		}
		/// <summary>
		/// SelectedItem is set only for a non-null item, so the first secondary made by
		/// GetPrimaryPage keeps whatever its constructor set.
		/// </summary>
		VM2 CreateVM2(T1 selectedItem = null) {
			VM2 vm2;
			if (this.CreateVM2Override != null) {
				vm2 = this.CreateVM2Override();
			} else {
				vm2 = new VM2();
			}

			if (selectedItem != null) {
				vm2.SelectedItem = selectedItem;
			}

			return vm2;
		}

		/// <summary>
		/// Returns true only when a separate page was pushed. False means the secondary pane of the
		/// existing split page was replaced in place. In that case the old secondary gets its
		/// popped call and the new one its appearing command, both started without awaiting. The
		/// new secondary gets the same dialog routing as in GetPrimaryPage.
		/// </summary>
		public async Task<Boolean> OpenSecondaryPage(T1 selectedItem, Boolean forceSinglePage = false) {
			if (Device.Idiom.In(TargetIdiom.Tablet, TargetIdiom.Desktop) && !forceSinglePage) {
				TaskEx.FireAndForget(this._splitPage.GetViewModel<SplitPageVM<VM1, VM2>>().ViewModelSecondary.InvokePagePopped());

				this._splitPage.GetViewModel<SplitPageVM<VM1, VM2>>().ViewModelSecondary = this.CreateVM2(selectedItem);

				this._splitPage.GetViewModel<SplitPageVM<VM1, VM2>>().ViewModelSecondary.SetDisplayActionSheetAction((title, cancel, destruction, extraButtons) => this._splitPage.DisplayActionSheet(title, cancel, destruction, extraButtons));
				this._splitPage.GetViewModel<SplitPageVM<VM1, VM2>>().ViewModelSecondary.SetDisplayAlertFunc((title, message, cancel) => this._splitPage.DisplayAlert(title, message, cancel));
				this._splitPage.GetViewModel<SplitPageVM<VM1, VM2>>().ViewModelSecondary.SetDisplayAlertAcceptFunc((title, message, accept, cancel) => this._splitPage.DisplayAlert(title, message, accept, cancel));

				TaskEx.FireAndForget(this._splitPage.GetViewModel<SplitPageVM<VM1, VM2>>().ViewModelSecondary.AppearingCommand.ExecuteAsync());

				this.ResetODToolBarItems();

				this._splitPage.IsClinical = this.IsClinical;
			} else {
				await NavigationManager.Inst.PushAsync(new EmptyContentPage(new VB2()) {
					BindingContext = this.CreateVM2(selectedItem),
					Title = this.GetSelectedItemTitle?.Invoke(selectedItem) ?? selectedItem.ToString(),
					IsClinical = this.IsClinical,
				}, false);
				return true;
			}
			return false;
		}
		void ResetODToolBarItems() {
			// The secondary view's toolbar items are copied to the split page only on clinical
			// pages.
			if (this.IsClinical && this._splitPage?.ViewSecondary is ContentViewBase cbase) {
				this._splitPage.SetODToolBarItems(cbase.ListToolbarItems.ToList());
			}
		}

		/// <summary>
		/// Looks at the navigation root before the top page. For each, it tries a single page bound
		/// to VM1 before a split page bound to SplitPageVM&lt;VM1, VM2&gt;. The first match fills
		/// both outs, and the result says whether anything matched.
		/// </summary>
		public Boolean IsOpen(out Page page, out VM1 vm) {
			page = null;
			vm = default;

			if (NavigationManager.Inst.GetRootNavigationPage() is EmptyContentPage emptyContentPage && emptyContentPage.BindingContext is VM1 emptyContentPageVM) {
				vm = emptyContentPageVM;
				page = NavigationManager.Inst.GetRootNavigationPage();
			} else if (NavigationManager.Inst.GetRootNavigationPage() is SplitPage splitPage && splitPage.BindingContext is SplitPageVM<VM1, VM2> splitPageVM) {
				vm = splitPageVM.ViewModelPrimary;
				page = NavigationManager.Inst.GetRootNavigationPage();
			} else if (NavigationManager.Inst.GetTopPage() is EmptyContentPage emptyContentPage2 && emptyContentPage2.BindingContext is VM1 emptyContentPageVM2) {
				vm = emptyContentPageVM2;
				page = NavigationManager.Inst.GetTopPage();
			} else if (NavigationManager.Inst.GetTopPage() is SplitPage splitPage2 && splitPage2.BindingContext is SplitPageVM<VM1, VM2> splitPageVM2) {
				vm = splitPageVM2.ViewModelPrimary;
				page = NavigationManager.Inst.GetTopPage();
			}

			return !object.ReferenceEquals(page, null);
		}
		public Boolean GetPrimaryContext(out Page page, out VM1 vm) {
			var navp = NavigationManager.Inst.GetNavigationPage();
			// Takes the first page in the navigation stack that is bound to VM1 or is a split page
			// for this exact pair of view models.
			page = navp.Pages.ToList().FirstOrDefault(x => x.BindingContext is VM1 || (x is SplitPage && x.BindingContext is SplitPageVM<VM1, VM2>));

			vm = default;

			if (page == null) {
				return false;
			}

			if (page is SplitPage sp) {
				// For a split page, the primary view's own binding context is returned, not the
				// SplitPageVM.
				vm = (VM1)sp.ViewPrimary.BindingContext;
			} else {
				vm = (VM1)page.BindingContext;
			}

			return true;
		}
		public Boolean GetSecondaryContext(out Page page, out VM2 vm) {
			var navp = NavigationManager.Inst.GetNavigationPage();
			// Same search as GetPrimaryContext, but it matches VM2 and, for a split page, reads
			// the secondary view's binding context.
			page = navp.Pages.ToList().FirstOrDefault(x => x.BindingContext is VM2 || (x is SplitPage && x.BindingContext is SplitPageVM<VM1, VM2>));

			vm = default;

			if (page == null) {
				return false;
			}

			if (page is SplitPage sp) {
				vm = (VM2)sp.ViewSecondary.BindingContext;
			} else {
				vm = (VM2)page.BindingContext;
			}

			return true;
		}

		/// <summary>
		/// True only when IsOpen finds a page and that page is a SplitPage.
		/// </summary>
		public bool IsSplitView() {
			var res = this.IsOpen(out Page page, out _);

			if (!res)
				return false;

			if (page is SplitPage sp) {
				return true;
			} else return false;
		}

		/// <summary>
		/// Each of the interface's dialog methods goes to _splitPage.
		/// </summary>
		Task<String> ISplitPageController<T1>.DisplayActionSheet(String title, String cancel, String destruction, String[] extraButtons) => this._splitPage.DisplayActionSheet(title, cancel, destruction, extraButtons);
		Task ISplitPageController<T1>.DisplayAlert(String title, String message, String cancel) => this._splitPage.DisplayAlert(title, message, cancel);
		Task<Boolean> ISplitPageController<T1>.DisplayAlert(String title, String message, String accept, String cancel) => this._splitPage.DisplayAlert(title, message, accept, cancel);
	}
	/// <summary>
	/// Lets callers swap in their own primary page on a condition. The page is used only when
	/// DoUseOverridePage is true; otherwise GetPrimaryPage builds its own.
	/// </summary>
	public class SplitPageConditionalViewOverride {
		public Boolean DoUseOverridePage { get; set; }
		public Page PrimaryPage { get; set; }

		public SplitPageConditionalViewOverride(Boolean conditionalValue, Page overridepage) {
			this.DoUseOverridePage = conditionalValue;
			this.PrimaryPage = overridepage;
		}
	}
}
