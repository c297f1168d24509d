// Stand-in for the Android head (its MainActivity): sets up the platform, registers the device services and starts the app.
using System;
using PritaVia.Base;
using Start.Shared;

namespace Platform {
	///<summary>What the Android head does at start on a device.</summary>
	public static class Head {
		///<summary>Sets up the platform on the calling thread and starts the app for the target (eClipboard, ODMobile or eClipboardClinical).</summary>
		public static App Start(string target) {
			PlatformServices.Init();
			Injection.Init(new DeviceServices(),false);
			var app=new App(Enum.Parse<AlvoNorTarget>(target,true));
			//What escapes work on the main thread goes to the app's crash handler, as an unhandled exception does on the device.
			MainLoop.UnhandledException=ex => App.ODExceptionEventHandler(ex,true);
			app.SendStart();
			return app;
		}

		///<summary>What the head does when the device brings the app back to the front (its activity resumes): the app's resume, then the post-resume.</summary>
		public static void Resume(App app) {
			app.SendResume();
			UIActions.OnPostResume?.Invoke(app,EventArgs.Empty);
		}
	}
}
