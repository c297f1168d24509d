/*
 * Holds one app-wide navigation state on top of Xamarin.Forms, in one of three layouts:
 * master-detail, tabbed, or a plain navigation page. Every push through PushAsync, PushModalAsync
 * or PushPopupAsync is also recorded in the class's own stacks as a (page, semaphore) pair. Pushes
 * register the page's view model with Injection and notify IPageNavigation. PopNavChildPage,
 * PopModalAsync and PopPopupAsync remove the recorded entry, fire the view model's page-popped
 * hook and release the semaphore, which is how a blocking push resumes. SetRootNavgation,
 * SetDetailPage or SetCurrentTabbedPage must run first, because they set the current
 * NavigationPage that the push, pop and query methods rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin;
using Xamarin.Essentials;
using System.Threading;

namespace PritaVia.Base
{
	public class NavigationManager
	{
		/// <summary>
		/// Navigation object of the current navigation page. Modal pushes and pops and PeekPrevPage
		/// go through it, and SetNavigation empties the modal list whenever it changes.
		/// </summary>
		Xamarin.Forms.INavigation _navigationCur = null;
		/// <summary>
		/// At most one of this field and _tabbedPage may be set; _navigationPageType throws when
		/// both are.
		/// </summary>
		Xamarin.Forms.MasterDetailPage _masterDetailPage = null;
		Xamarin.Forms.TabbedPage _tabbedPage = null;
		/// <summary>
		/// The current NavigationPage: the detail in master-detail mode, the selected tab's page in
		/// tabbed mode, or the root in plain mode.
		/// </summary>
		Xamarin.Forms.NavigationPage _navigationPageCur = null;
		/// <summary>
		/// Key of the selected tab, set by SetCurrentTabbedPage. PushAsync in tabbed mode throws
		/// while it is null.
		/// </summary>
		public System.Enum TabCur { get; private set; } = null;

		// STACK OF NAV PAGES IN A MASTER DETAIL
		List<Tuple<Xamarin.Forms.Page, SemaphoreSlim>> _listNavPageStackMD = new List<Tuple<Page, SemaphoreSlim>>();
		// STACK OF NAV PAGES PER TAB
		Dictionary<System.Enum, Tuple<Xamarin.Forms.NavigationPage, List<Tuple<Xamarin.Forms.Page, SemaphoreSlim>>>> _dictNavPageStackTabbed = new Dictionary<System.Enum, Tuple<Xamarin.Forms.NavigationPage, List<Tuple<Xamarin.Forms.Page, SemaphoreSlim>>>>();
		/// <summary>
		/// One lock guards both the master-detail list and the per-tab dictionary.
		/// </summary>
		object _lockNavPageStack = new object();

		/// <summary>
		/// Modal pages in push order; PopModalAsync treats the last entry as the top. The semaphore
		/// is null for non-blocking pushes.
		/// </summary>
		List<Tuple<Xamarin.Forms.Page, SemaphoreSlim>> _listModalStack = new List<Tuple<Page, SemaphoreSlim>>();
		object _lockModalStack = new object();

		/// <summary>
		/// Popup pages in push order, with the same semaphore convention as the modal list.
		/// </summary>
		List<Tuple<Rg.Plugins.Popup.Pages.PopupPage, SemaphoreSlim>> _listPopupStack = new List<Tuple<Rg.Plugins.Popup.Pages.PopupPage, SemaphoreSlim>>();
		object _lockPopupStack = new object();

		/// <summary>
		/// Holds a page assigned to MainPage while the app is in the background, until
		/// IsInBackground is set to false.
		/// </summary>
		Xamarin.Forms.Page _setMainPageWhenAvailable = null;
		bool _isInBackground = false;
        /// <summary>
        /// When set, a false result for a page about to be shown or revealed stops the navigation
        /// and calls GoToHomePage(false) instead.
        /// </summary>
        public System.Func<Page, Task<bool>> CanNavigate { get; set; }      
        public System.Func<Page, Task<bool>> TrySetupClinicalDisplay { get; set; }
        //Can be set by a consumer of this class to provide a function to call in the event that an invalid page navigation is attempted.
        public System.Action<bool> GoToHomePage { get; set; } = (bool isIdleSessionExpired) => Injection.Resolve<IToast>().ShowToastError("NO HOME PAGE SET", ToastLength.Short);

		/// <summary>
		/// Shared instance created once at type initialization. Several members below go through
		/// Inst rather than the current object.
		/// </summary>
		public static NavigationManager Inst { get; private set; } = new NavigationManager();

		public bool IsInBackground
		{
			get
			{
				return _isInBackground;

			}
			set
			{
				// Setting true only records the flag. Setting false applies a deferred main page,
				// then clears it so it is applied once.
				_isInBackground = value;
				if (_isInBackground)
				{
				}
				else
				{
					//IF WE HAVE ANY PENDING MAIN PAGE CHANGES
					if (_setMainPageWhenAvailable == null) return;
					// Assigns IPageNavigation directly, skipping the page-popped hook and
					// main-thread dispatch that the MainPage setter uses.
					Injection.Resolve<IPageNavigation>().MainPage = _setMainPageWhenAvailable;
					_setMainPageWhenAvailable = null;
				}
			}
		}

		/// <summary>
		/// Throws through _navigationPageType when no layout has been set yet.
		/// </summary>
		public bool IsUsingTabbedPage
		{
			get
			{
				return _navigationPageType == NavigationPageType.TabbedPage;
			}
		}

		private NavigationPageType _navigationPageType
		{
			get
			{
				// Master-detail takes precedence over a plain navigation page. Example: after
				// SetMasterDetail and SetDetailPage, both it and _navigationPageCur are set and
				// the result is MasterDetail. Before any setup, this throws.
				if (_masterDetailPage != null && _tabbedPage != null)
					throw new ApplicationException("Both _masterDetailPage and _tabbedPage are set in IsUsingTabbedPage.");

				if (_masterDetailPage != null)
					return NavigationPageType.MasterDetail;
				else if (_tabbedPage != null)
					return NavigationPageType.TabbedPage;
				else if (_navigationPageCur != null && _masterDetailPage == null)
					return NavigationPageType.NavigationPage;
				else
					throw new ApplicationException("_navigationPageCur, _masterDetailPage, and _tabbedPage were null in IsUsingTabbedPage.");
			}
		}

		public Xamarin.Forms.Page MainPage
		{
			get
			{
				return Injection.Resolve<IPageNavigation>().MainPage;
			}
			set
			{
				// While in the background the page is only stored. Otherwise the outgoing page's
				// popped hook fires first, then the assignment runs on the main thread.
				if (IsInBackground)
					_setMainPageWhenAvailable = value;
				else
				{
					FirePagePopped(Injection.Resolve<IPageNavigation>().MainPage);
					RunOnMainThread(() =>
					{
						Injection.Resolve<IPageNavigation>().MainPage = value;
					});
				}
			}
		}

		/// <summary>
		/// Replaces the modal list with a new empty one instead of clearing it, so modal tracking
		/// starts over for the new navigation object.
		/// </summary>
		public void SetNavigation(Xamarin.Forms.INavigation newNavigation)
		{
			_navigationCur = newNavigation;

			lock (_lockModalStack)
			{
				_listModalStack = new List<Tuple<Page, SemaphoreSlim>>();
			}
		}

		/// <summary>
		/// Only updates tracking after a page has left a navigation stack; it does not call any
		/// Xamarin pop. If the page is not tracked, Find returns null, Remove(null) removes
		/// nothing, and the null-conditional skips the release.
		/// </summary>
		public void PopNavChildPage(Page page, System.Enum enumVal)
		{
			lock (_lockNavPageStack)
			{
				Tuple<Page, SemaphoreSlim> tupleOnTop;
				if (!IsUsingTabbedPage)
				{
					// The plain navigation-page layout also uses the master-detail list.
					tupleOnTop = _listNavPageStackMD.Find(x => x.Item1 == page);
					_listNavPageStackMD.Remove(tupleOnTop);
				}
				else
				{
					//TABBED PAGE
					if (enumVal == null)
						throw new ApplicationException("Null enum value in PopNavChildPage");

					// An unknown tab key throws KeyNotFoundException from the indexer.
					tupleOnTop = _dictNavPageStackTabbed[enumVal].Item2.Find(x => x.Item1 == page);
					_dictNavPageStackTabbed[enumVal].Item2.Remove(tupleOnTop);
				}
				FirePagePopped(page);

				tupleOnTop?.Item2?.Release();
			}

		}

		#region Navigation

		/// <summary>
		/// Rebuilds the tab dictionary from scratch. With a duplicate enum key, the first child
		/// keeps the stack, but the duplicate page is still added as a tab.
		/// </summary>
		public void SetTabbedMasterPage(TabbedPage page, params Tuple<NavigationPage, System.Enum>[] listChildren)
		{
			_tabbedPage = page;

			lock (_lockNavPageStack)
			{
				_dictNavPageStackTabbed.Clear();
				listChildren.ForEach(child => {
					if (!_dictNavPageStackTabbed.ContainsKey(child.Item2))
						_dictNavPageStackTabbed.Add(child.Item2, Tuple.Create<NavigationPage, List<Tuple<Page, SemaphoreSlim>>>(child.Item1, new List<Tuple<Page, SemaphoreSlim>>()));

					//Might help with getting back the titlebar for the popped up pages if its not done by itself.
					if(Application.Current.Resources.TryGetValue("colorPrimary",out var primaryobj)&&primaryobj is Color primaryColor)
					{
                        child.Item1.BackgroundColor = primaryColor;
					}
					_tabbedPage.Children.Add(child.Item1);
				});
			}
		}

		public void SetMasterDetail(MasterDetailPage page)
		{
			_masterDetailPage = page;
		}

		public void SetCurrentTabbedPage(System.Enum pageTitleEnum)
		{
			if (_tabbedPage == null)
				throw new Exception("Tabbed Page is null while trying to call IPageNavigation.SetCurrentTabbedPage.");

			Xamarin.Forms.NavigationPage currentNavigation;
			lock (_lockNavPageStack)
			{
				// An unknown key throws here, before the null check below.
				currentNavigation = _dictNavPageStackTabbed[pageTitleEnum].Item1;
			}

			if (currentNavigation == null)
				throw new Exception("Navigation RootPage title not found: " + pageTitleEnum.GetDescription());

			// Moves view-model registration from the tab being left to the tab being selected,
			// around the switch.
			if (_navigationPageCur is BindableObject && _navigationPageCur.BindingContext is ViewModelBase oldVM)
				Injection.UnregisterVM<ViewModelBase>(oldVM);

			_navigationPageCur = currentNavigation;
			TabCur = pageTitleEnum;

			// Also empties the modal list, because each tab has its own Navigation object.
			SetNavigation(_navigationPageCur.Navigation);

			_tabbedPage.CurrentPage = _navigationPageCur;

			if ((_navigationPageCur as BindableObject)?.BindingContext is ViewModelBase currentVM)
				Injection.RegisterVM<ViewModelBase>(currentVM);
		}

		public void SetDetailPage(Page page)
		{
			// In plain mode the page becomes the new root and is published as MainPage. In tabbed
			// mode the else branch throws, because no master-detail page is set.
			if (_navigationPageType == NavigationPageType.NavigationPage)
			{
				SetRootNavgation(page);
				Inst.MainPage = _navigationPageCur;
			}
			else
			{
				if (_masterDetailPage == null)
					throw new Exception("Master Detail Page is null while trying to call IPageNavigation.SetDetailPage.");


				if (_navigationPageCur is BindableObject && _navigationPageCur.BindingContext is ViewModelBase oldVM)
					Injection.UnregisterVM<ViewModelBase>(oldVM);

				// A page that is already a NavigationPage is used as is; any other page is wrapped
				// by PageBase.ToNavPage.
				_navigationPageCur = (page as Xamarin.Forms.NavigationPage) ?? PageBase.ToNavPage(page, null, "");

				lock (_lockNavPageStack)
				{
					_listNavPageStackMD = new List<Tuple<Xamarin.Forms.Page, SemaphoreSlim>>();
				}
				SetNavigation(_navigationPageCur.Navigation);
				// The outgoing detail's popped hook fires before it is replaced.
				FirePagePopped(_masterDetailPage.Detail);
				_masterDetailPage.Detail = _navigationPageCur;

				if ((_navigationPageCur as BindableObject)?.BindingContext is ViewModelBase currentVM)
					Injection.RegisterVM<ViewModelBase>(currentVM);
			}
		}

		//I'm so sorry. Duplicating this function because SetDetailPage is not a generic name for setting the first main root page.
		//I suspected changing it would break something somewhere unexpectedly in client code.
		public void SetRootNavgation(Page page)
		{
			// Same steps as the master-detail branch of SetDetailPage, but it never reads
			// _navigationPageType, so it works before any layout is chosen.
			if (_navigationPageCur is BindableObject && _navigationPageCur.BindingContext is ViewModelBase oldVM)
				Injection.UnregisterVM<ViewModelBase>(oldVM);

			_navigationPageCur = (page as Xamarin.Forms.NavigationPage) ?? PageBase.ToNavPage(page, null, "");

			lock (_lockNavPageStack)
			{
				_listNavPageStackMD = new List<Tuple<Xamarin.Forms.Page, SemaphoreSlim>>();
			}
			SetNavigation(_navigationPageCur.Navigation);

			if ((_navigationPageCur as BindableObject)?.BindingContext is ViewModelBase currentVM)
				Injection.RegisterVM<ViewModelBase>(currentVM);
		}

		public void SetIsGestureEnabled(bool value)
		{
			if (_masterDetailPage == null)
				throw new Exception("Master Detail Page is null while trying to call SetIsGestureEnabled.");

			_masterDetailPage.IsGestureEnabled = value;

		}

		public IReadOnlyCollection<Page> GetModalStack()
		{
			// Returns an empty collection rather than null before any navigation is set.
			return _navigationCur?.ModalStack ?? new System.Collections.ObjectModel.ReadOnlyCollection<Page>(new List<Page>());
		}

		#endregion

		#region Pushes

		public async Task PushAsync(Page page, bool isBlocking = false)
		{
			if (_navigationPageCur == null)
				throw new Exception("Trying to use PushAsync with no navigation page set. If you are not using a navigation page, use PushModalAsync.");

            // The target page is checked before anything is recorded, so a refused page leaves no
            // entry behind.
            if(CanNavigate!=null && !await CanNavigate?.Invoke(page))
            {
                Inst.GoToHomePage.Invoke(false);
                return;
            }

			SemaphoreSlim semaSlim = null;
			if (isBlocking)
			{
				//0 to 1 count to run the lockup
				semaSlim = new SemaphoreSlim(0, 1);
			}

			// The entry is recorded before the Xamarin push so it is tracked by the time any pop
			// could occur.
			lock (_lockNavPageStack)
			{
				if (IsUsingTabbedPage)
				{
					if (TabCur == null)
						throw new ApplicationException("TabCur was null in PushAsync");

					_dictNavPageStackTabbed[TabCur].Item2.Add(Tuple.Create<Page, SemaphoreSlim>(page, semaSlim));
				}
				else
				{
					_listNavPageStackMD.Add(Tuple.Create<Page, SemaphoreSlim>(page, semaSlim));
				}
			}
            await _navigationPageCur.PushAsync(page);

			ViewModelBase vm = page?.BindingContext as ViewModelBase;
			if (vm != null)
			{
				// The view model is registered only after the page is actually pushed.
				Injection.RegisterVM(vm);
			}
			await Injection.Resolve<IPageNavigation>().PushPage(page);
            
			if (isBlocking)
			{
				// Resumes once PopNavChildPage releases this entry.
				await semaSlim.WaitAsync();
			}
		}


		/// <summary>
		/// Pops from the named tab's NavigationPage when given, otherwise from the current one. The
		/// tracked lists and semaphores are left to PopNavChildPage.
		/// </summary>
		public async Task PopAsync(System.Enum tabToPopFrom = null)
		{
			if (_navigationPageCur == null)
				throw new Exception("Trying to use PopAsync with no navigation page set. If you are not using a navigation page, use PopModalAsync.");

			bool IsPoppingSecurity = false;
			Page page;
			if (tabToPopFrom != null)
			{
				page = await _dictNavPageStackTabbed[tabToPopFrom].Item1.PopAsync();
			}
			else
			{
				page = await _navigationPageCur.PopAsync();
			}

			// Popping a login popup skips the CanNavigate check on the page it reveals.
			IsPoppingSecurity = page is LoginPopupView;
			ViewModelBase vm = page?.BindingContext as ViewModelBase;
			if (vm != null)
			{
				Injection.UnregisterVM<ViewModelBase>(vm);
			}

			await Injection.Resolve<IPageNavigation>().PopPage(page);

			// Checks the page now on top of the current navigation; if it is refused, the app goes
			// to the home page.
			if(!IsPoppingSecurity && CanNavigate!=null && !await CanNavigate?.Invoke(GetTopPage()))
			{
				Inst.GoToHomePage.Invoke(false);
				return;
			}
		}

		/// <summary>
		/// Uses _navigationCur, so SetNavigation must have run through one of the setup methods.
		/// </summary>
		public async Task PushModalAsync(Page page, bool isBlocking = false)
		{			
            //A login popup view dispatches the event for a successful login (causing navigation to main page after being dismissed). But if the previous page is not allowed nonconditonally anymore then don't
            //go back to it.
			if(CanNavigate!=null && !await CanNavigate?.Invoke(page))
            {
                Inst.GoToHomePage.Invoke(false);
                return;
            }
            
			SemaphoreSlim semaSlim = null;
			if (isBlocking)
			{
				//0 to 1 count to run the lockup
				semaSlim = new SemaphoreSlim(0, 1);
			}

			lock (_lockModalStack)
			{
				_listModalStack.Add(Tuple.Create<Page, SemaphoreSlim>(page, semaSlim));
			}

            await _navigationCur.PushModalAsync(page);

			ViewModelBase vm = page?.BindingContext as ViewModelBase;
			if (vm != null)
			{
				Injection.RegisterVM<ViewModelBase>(vm);
			}
			await Injection.Resolve<IPageNavigation>().PushModalPage(page);
			if (isBlocking)
			{
				await semaSlim.WaitAsync();
			}
		}


		public async Task PopModalAsync()
		{
			// The Xamarin pop happens first, and the last tracked entry is then assumed to be that
			// page. An empty list throws ArgumentOutOfRangeException after the pop.
			await _navigationCur.PopModalAsync();

			bool IsPoppingSecurity = false;
			Page page;
			lock (_lockModalStack)
			{
				Tuple<Xamarin.Forms.Page, SemaphoreSlim> tupleOnTop = _listModalStack[_listModalStack.Count - 1];
				page = tupleOnTop.Item1;
				IsPoppingSecurity = page is LoginPopupView;
				_listModalStack.Remove(tupleOnTop);

				FirePagePopped(tupleOnTop.Item1);

				// Releasing lets a blocking PushModalAsync for this page return.
				tupleOnTop.Item2?.Release();

				ViewModelBase vm = tupleOnTop?.Item1?.BindingContext as ViewModelBase;
				if (vm != null)
				{
					Injection.UnregisterVM<ViewModelBase>(vm);
				}
			}

			await Injection.Resolve<IPageNavigation>().PopModalPage(page);

			if(!IsPoppingSecurity && CanNavigate!=null && !await CanNavigate.Invoke(GetTopPage()))
			{
				Inst.GoToHomePage.Invoke(false);
				return;
			}			
		}

		/// <summary>
		/// Unlike the other pushes, this one performs no CanNavigate check. The view model is
		/// registered before the popup is shown.
		/// </summary>
		public async Task PushPopupAsync(Rg.Plugins.Popup.Pages.PopupPage page, bool isBlocking = false)
		{
			SemaphoreSlim semaSlim = null;
			if (isBlocking)
			{
				//0 to 1 count to run the lockup
				semaSlim = new SemaphoreSlim(0, 1);
			}

			lock (_lockPopupStack)
			{
				_listPopupStack.Add(Tuple.Create<Rg.Plugins.Popup.Pages.PopupPage, SemaphoreSlim>(page, semaSlim));
			}

			ViewModelBase vm = page?.BindingContext as ViewModelBase;
			if (vm != null)
			{
				Injection.RegisterVM(vm);
			}

			// Showing the popup is marshalled to the main thread and awaited.
			await Device.InvokeOnMainThreadAsync(async () => await Injection.Resolve<IPageNavigation>().PushPopupage(page));

			if (isBlocking)
			{
				await semaSlim.WaitAsync();
			}
		}

		public async Task PopPopupAsync(Rg.Plugins.Popup.Pages.PopupPage page = null)
		{
			Tuple<Rg.Plugins.Popup.Pages.PopupPage, SemaphoreSlim> tupleOnTop = null;

			// With no page given, the topmost popup is removed, and the last tracked entry is
			// taken as that popup.
			if (page == null)
				await Device.InvokeOnMainThreadAsync(async () => await Injection.Resolve<IPageNavigation>().PopPopupPage());
			else
			{
				await Device.InvokeOnMainThreadAsync(async () => await Injection.Resolve<IPageNavigation>().PopPopupPage(page));
			}

			lock (_lockPopupStack)
			{
				// With a page given but not tracked, FirstOrDefault yields null and the steps
				// below are skipped by their null checks. With no page given and an empty list,
				// the indexer throws after the popup has already been removed.
				tupleOnTop = (page != null) ? _listPopupStack.FirstOrDefault(x => x.Item1 == page) : _listPopupStack[_listPopupStack.Count - 1];

				_listPopupStack.Remove(tupleOnTop);
			}

			FirePagePopped(tupleOnTop?.Item1);
			tupleOnTop?.Item2?.Release();

			ViewModelBase vm = tupleOnTop?.Item1?.BindingContext as ViewModelBase;
			if (vm != null)
			{
				Injection.UnregisterVM<ViewModelBase>(vm);
			}
		}
		#endregion

		#region Pops

		public Page GetRootNavigationPage()
		{
			if (_navigationPageCur == null)
				throw new Exception("_navigationPageCur has not been set before calling GetRootNavigationpage");

			// Root of the current navigation page, not of the master-detail or tabbed container.
			return _navigationPageCur.RootPage;
		}

		public NavigationPage GetNavigationPage()
		{
			if (_navigationPageCur == null)
				throw new Exception("_navigationPageCur has not been set before calling GetRootNavigationpage");

			return _navigationPageCur;
		}

		/// <summary>
		/// With a tab key, returns that tab's top page even when another tab is selected. Otherwise
		/// returns the top of the current navigation page.
		/// </summary>
		public Page GetTopPage(System.Enum tabEnum = null)
		{
			if (_navigationPageCur == null)
				throw new Exception("_navigationPageCur has not been set before calling GetTopNavigationPage");

			if (tabEnum != null)
			{
				lock (_lockNavPageStack)
				{
					return _dictNavPageStackTabbed[tabEnum].Item1.CurrentPage;
				}
			}
			else
				return _navigationPageCur.CurrentPage;
		}

		public ViewModelBase GetTopViewModel()
		{
			// Null when the top page's BindingContext is not a ViewModelBase.
			return (Inst.GetTopPage().BindingContext) as ViewModelBase;
		}

		#endregion


		/// <summary>
		/// Tasks are started while each lock is held and awaited only after all locks are released.
		/// In non-tabbed mode the root page is signalled whether or not pages have been pushed on
		/// top of it.
		/// </summary>
		public async Task BroadcastSignals(System.Action<ViewModelBase> actionOnVm = null)
		{
			// Order is tab roots with their stacks (or the current root and the master-detail
			// list), then modals, then popups. Example: two tabs with one pushed page each plus
			// one modal gives 2 + 2 + 1 = 5 tasks. actionOnVm runs synchronously inside each lock,
			// because BroadcastToPage calls it before its first await.
			List<Task> listTasks = new List<Task>();

			lock (_lockNavPageStack)
			{
				if (IsUsingTabbedPage)
				{
					foreach (Enum key in _dictNavPageStackTabbed.Keys)
					{
						listTasks.Add(BroadcastToPage(_dictNavPageStackTabbed[key].Item1.RootPage, actionOnVm));

						List<Tuple<Xamarin.Forms.Page, SemaphoreSlim>> listPages = _dictNavPageStackTabbed[key].Item2;

						if (!listPages.IsNullOrEmpty())
						{
							foreach (Tuple<Xamarin.Forms.Page, SemaphoreSlim> pageTuple in listPages)
							{
								listTasks.Add(BroadcastToPage(pageTuple.Item1, actionOnVm));
							}
						}
					}
				}
				else
				{
					listTasks.Add(BroadcastToPage(_navigationPageCur?.RootPage, actionOnVm));

					if (!_listNavPageStackMD.IsNullOrEmpty())
					{
						foreach (Tuple<Xamarin.Forms.Page, SemaphoreSlim> pageTuple in _listNavPageStackMD)
						{
							listTasks.Add(BroadcastToPage(pageTuple.Item1, actionOnVm));
						}
					}
				}
			}

			lock(_lockModalStack)
			{
				foreach (Tuple<Xamarin.Forms.Page, SemaphoreSlim> pageTuple in _listModalStack)
				{
					listTasks.Add(BroadcastToPage(pageTuple.Item1, actionOnVm));
				}
			}

			lock(_lockPopupStack)
			{
				foreach (Tuple<Rg.Plugins.Popup.Pages.PopupPage, SemaphoreSlim> pageTuple in _listPopupStack)
				{
					listTasks.Add(BroadcastToPage(pageTuple.Item1, actionOnVm));
				}
			}

			await TaskEx.WhenAll(listTasks);
		}

		public async Task<string> ShowInputBox(string promptText, InputBoxMode inputMode = InputBoxMode.Text, string defaultInputText = "")
		{
			// The popup is pushed as blocking, so this method continues only after PopPopupAsync
			// removes the page. Cancel yields an empty string; any other result yields InputText.
			InputBoxVM viewModel = new InputBoxVM(promptText, inputMode, defaultInputText);

			InputBoxPage page = new InputBoxPage(viewModel);

			await PushPopupAsync(page, true);

			if (viewModel.Result == MessageBoxResult.Cancel)
			{
				return "";
			}

			return viewModel.InputText;
		}


		public Page PeekPrevPage()
		{
			// Second from the top of the stack. Example: with three pages the index is 1; with one
			// page it is -1, and a new empty Page is returned instead of null.
			int indexOfPrevPage = _navigationCur.NavigationStack.Count - 2;
			if (indexOfPrevPage > -1)
			{
				return _navigationCur.NavigationStack.ElementAt(indexOfPrevPage);
			}
			else
				return new Page();
		}

		public MasterDetailPage GetMasterDetailPage()
		{
			return _masterDetailPage;
		}

		private void FirePagePopped(Page page)
        {
            ViewModelBase vm = null;
            // Does nothing for a null page or a binding context that is not a ViewModelBase.
            if (page == null || page.BindingContext == null || (vm = page.BindingContext as ViewModelBase) == null) return;

			// The hook is started but not awaited, so callers continue at once.
			TaskEx.FireAndForget(vm.InvokePagePopped());
        }


        private async Task BroadcastToPage(Page page, System.Action<ViewModelBase> actionOnVm)
		{
			ViewModelBase vm;
			// Pages without a ViewModelBase contribute a task that finishes immediately.
			if (page == null || (vm = (page.BindingContext as ViewModelBase)) == null)
				return;

			actionOnVm?.Invoke(vm);
			await vm.HandleSignals();
		}

		private void RunOnMainThread(Action action)
		{
			// Runs inline under unit tests or on the main thread. Otherwise the action is queued,
			// so the MainPage setter can return before the assignment takes effect.
			if (Injection.IsUnitTesting || MainThread.IsMainThread)
				action();
			else
			{
				Device.BeginInvokeOnMainThread(() => action());
			}
		}

		public bool IsOpen<T>(out Page page, out T vmCheck) where T : ViewModelBase
		{
			page = null;
			vmCheck = null;

			// Only the root of the current navigation page is inspected, not pushed, modal or
			// popup pages. This throws when no navigation page is set.
			Page rootNavPage = Inst.GetRootNavigationPage();

			if (rootNavPage != null && rootNavPage.BindingContext is T matchingVm)
			{
				vmCheck = matchingVm;
				page = rootNavPage;
			}

			return vmCheck != null;
		}
	}
}
