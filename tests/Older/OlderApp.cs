using System;
using System.Collections.Generic;
using System.Linq;
using Platform;
using PritaVia.Base;
using Xamarin.Forms;

namespace Tests.Start.Older {
	///<summary>The app as on the host, signed in to the demo office of a version that starts the older flows (19.2): a person reads the screen,
	///types and taps. In the start's test run, as these run the whole app.</summary>
	public abstract class OlderApp : IDisposable {
		protected readonly Screen Screen=new Screen();
		protected readonly HqServer Hq;

		protected OlderApp() {
			TestPlatform.Init();
			Injection.IsUnitTesting=false;
			MainLoop.Run(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync());
			PersistentProperties.ClearAll().Wait();
			Reinstall();
			Environment.SetEnvironmentVariable("WEBSERVICEMAINHQ_URL",$"http://localhost:{TestPlatform.FreePort()}/WebServiceMainHQ");
			Hq=new HqServer(PersistentProperties.WebServiceMainHqURL);
		}

		public void Dispose() {
			MainLoop.Run(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync());
			Hq.Dispose();
			VersionCheckingManager.Inst.StopTimer();
			MainLoop.Run(PritaVia.Shared.ManagerAbs.EndAllManagers());
			Reinstall();
		}

		///<summary>One app a process on a device, installed anew for each test: the pages that an app registered for navigation (its menu or its
		///tabs) are gone, and the device's preferences (each sign-in makes a new device database; their cache stays in memory), and what a sign-in
		///hooked to the app's moves to the background and back.</summary>
		private static void Reinstall() {
			UIActions.OnEnteringForeground=UIActions.OnEnteringBackground=null;
			typeof(NavigationManager).GetProperty(nameof(NavigationManager.Inst)).SetValue(null,Activator.CreateInstance(typeof(NavigationManager),true));
			PritaVia.Shared.PreferenceXamCache.Inst=new PritaVia.Shared.eClipboard.Common.PreferenceXamCache();
		}

		///<summary>Starts the target's app and signs in to the demo office of version 19.2.</summary>
		protected string SignIn(string target) {
			Head.Start(target);
			Type("[entry] User Name","demo");
			Type("[entry password]","19.2");
			return Tap("LOGIN");
		}

		protected int WaitFor(string line) => Screen.WaitFor(line);

		protected string Type(string line,string text) => Screen.TypeWhenShown(line,text);

		protected string Tap(string line) => Screen.TapWhenShown(line);

		///<summary>The screen once it shows the text (or the last screen, for the assert to show).</summary>
		protected string Shows(string line) {
			WaitFor(line);
			return Screen.Render();
		}

		protected static IEnumerable<Element> Descendants(Element element) {
			foreach(Element child in ((IElementController)element).LogicalChildren) {
				yield return child;
				foreach(Element inner in Descendants(child)) {
					yield return inner;
				}
			}
		}

		protected static Page PageShown => Presenter.CurrentPage;
	}
}
