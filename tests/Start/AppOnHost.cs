using System;
using Platform;
using PritaVia.Base;
using Xamarin.Forms;

namespace Tests.Start {
	///<summary>The app as on the host, newly installed for each test, with the HQ login server's stand-in on this machine where the setting points:
	///a person reads the screen, types and taps. In the start's test run, as these run the whole app.</summary>
	public abstract class AppOnHost : IDisposable {
		protected readonly Screen Screen=new Screen();
		protected readonly HqServer Hq;

		protected AppOnHost() {
			TestPlatform.Init();
			//Other tests run the view models alone, in unit test mode; the start runs as on the host.
			Injection.IsUnitTesting=false;
			//A popup that another test left open would stand over the new app's pages.
			MainLoop.Run(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync());
			PersistentProperties.ClearAll().Wait();
			Reinstall();
			Environment.SetEnvironmentVariable("WEBSERVICEMAINHQ_URL",$"http://localhost:{TestPlatform.FreePort()}/WebServiceMainHQ");
			Hq=new HqServer(PersistentProperties.WebServiceMainHqURL);
		}

		public virtual void Dispose() {
			MainLoop.Run(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync());
			Hq.Dispose();
			VersionCheckingManager.Inst.StopTimer();
			//The caches' and signals' managers that the app started stop with it.
			MainLoop.Run(PritaVia.Shared.ManagerAbs.EndAllManagers());
			Reinstall();
		}

		///<summary>One app a process on a device, installed anew for each test: the pages that an app registered for navigation (its menu or its
		///tabs) are gone, and the device's preferences (each sign-in makes a new device database; their cache stays in memory), what a sign-in
		///hooked to the app's moves to the background and back, and the clinician's patient bubble that it kept.</summary>
		private static void Reinstall() {
			UIActions.OnEnteringForeground=UIActions.OnEnteringBackground=null;
			PritaVia.Shared.eClipboard.ViewManager.CachedPatientSelectedBubble=null;
			typeof(NavigationManager).GetProperty(nameof(NavigationManager.Inst)).SetValue(null,Activator.CreateInstance(typeof(NavigationManager),true));
			PritaVia.Shared.PreferenceXamCache.Inst=new PritaVia.Shared.eClipboard.Common.PreferenceXamCache();
		}

		protected int WaitFor(string line) => Screen.WaitFor(line);

		protected string Type(string line,string text) => Screen.TypeWhenShown(line,text);

		protected string Tap(string line) => Screen.TapWhenShown(line);
	}
}
