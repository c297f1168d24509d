/*
 * Checks the navigation layer with a container that registers only PageNavigation. Push and pop
 * must change which view model Injection.ResolveVM returns, and a blocking push's task must stay
 * open until its page is popped. A broadcast must reach the root page's view model, and a second
 * loading-page show must reuse the popup the first one opened. Each test begins with Start, which
 * sets up the test platform, a new Application and the container, in that order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using Rg.Plugins.Popup.Services;
using TinyIoC;
using Xamarin.Forms;
using Xunit;

namespace Tests.Base {
	public class NavigationTests {
		/// <summary>
		/// Registers just the page navigation service and does not read the useDemoServices flag.
		/// </summary>
		private class Registration : Injection.IInjectionRegistration {
			public void Register(bool useDemoServices,TinyIoCContainer container) {
				container.Register<IPageNavigation,PageNavigation>();
			}
		}

		private static void Start() {
			TestPlatform.Init();
			Injection.IsUnitTesting=true;
			new Application();
			Injection.Init(new Registration(),false);
		}

		///<summary>Starts navigation on a root page; returns the root page's view model.</summary>
		private static LoadingVM StartOnRootPage() {
			Start();
			LoadingVM vmRoot=new LoadingVM();
			// The root page carries vmRoot as its binding context, so ResolveVM can return vmRoot
			// straight away, as the first assertion checks.
			NavigationManager.Inst.SetRootNavgation(new ContentPage { BindingContext=vmRoot });
			NavigationManager.Inst.MainPage=NavigationManager.Inst.GetNavigationPage();
			return vmRoot;
		}

		[Fact]
		public void PushAndPop_TrackTheViewModelShown_AndABlockingPushWaitsForThePop() {
			LoadingVM vmRoot=StartOnRootPage();
			Assert.Same(vmRoot,Injection.ResolveVM<LoadingVM>());
			LoadingVM vmPushed=new LoadingVM();
			// With isBlocking the returned task must still be incomplete after a pump, while the
			// pushed page's view model is the one resolved.
			Task taskPush=NavigationManager.Inst.PushAsync(new ContentPage { BindingContext=vmPushed },isBlocking:true);
			Platform.MainLoop.Pump();
			Assert.False(taskPush.IsCompleted);
			Assert.Same(vmPushed,Injection.ResolveVM<LoadingVM>());
			// The page is popped first, and only then is taskPush run to its end, after which the
			// resolved view model is vmRoot again.
			Platform.MainLoop.Run(NavigationManager.Inst.PopAsync());
			Platform.MainLoop.Run(taskPush);
			Assert.True(taskPush.IsCompletedSuccessfully);
			Assert.Same(vmRoot,Injection.ResolveVM<LoadingVM>());
		}

		[Fact]
		public void BroadcastSignals_WithOnlyTheRootPageShown_ReachTheRootPagesViewModel() {
			LoadingVM vmRoot=StartOnRootPage();
			List<ViewModelBase> listVMs=new List<ViewModelBase>();
			// Every view model the broadcast hands to the callback is collected, and the assertion
			// needs only the root's to be among them.
			Platform.MainLoop.Run(NavigationManager.Inst.BroadcastSignals(vm => listVMs.Add(vm)));
			Assert.Contains(vmRoot,listVMs);
		}

		[Fact]
		public void LoadingPage_ShowsOnceForTwoShows_AndHideClosesIt() {
			Start();
			ViewModelBase.TimeMinimumLengthLoadingMS=0;
			LoadingVM vm=new LoadingVM();
			Platform.MainLoop.Run(vm.ShowLoadingPage("Searching..."));
			Platform.MainLoop.Run(vm.ShowLoadingPage("Still searching..."));
			// The second show adds no popup: the stack holds one page, and its view model's Prompt
			// has the second text.
			Assert.Single(PopupNavigation.Instance.PopupStack);
			Assert.Equal("Still searching...",PopupNavigation.Instance.PopupStack[0].GetViewModel<LoadingVM>().Prompt);
			Platform.MainLoop.Run(vm.HideLoadingPage());
			Assert.Empty(PopupNavigation.Instance.PopupStack);
		}
	}
}
