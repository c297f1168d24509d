// Stand-in for the Android head (its MainActivity): sets up the platform, registers the device services and starts the app.
using System;
using Xamarin.Forms;

namespace Platform {
	///<summary>What the Android head does at start on a device.</summary>
	public static class Head {
		///<summary>Sets up the platform on the calling thread and starts the app for the target (eClipboard, ODMobile or eClipboardClinical).</summary>
		public static Application Start(string target) {
			PlatformServices.Init();
			return Application.Current;
		}
	}
}
