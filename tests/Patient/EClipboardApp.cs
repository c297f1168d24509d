using System;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Patient;
using Xamarin.Forms;

namespace Tests.Patient {
	///<summary>The patient check-in app as the demo sign-in leaves it: the device's services that the head registers, the demo services as
	///InjectionWeb registers them, the office's version and the session (not BYOD) that the sign-in keeps, and the check-in master page, which validates the device and shows
	///the Check-in page.</summary>
	public static class EClipboardApp {
		public static MasterPage Start() {
			TestPlatform.Init();
			Injection.IsUnitTesting=true;
			new Application { Resources=new PritaViaResourceDictionary() };
			Injection.Init(new Platform.DeviceServices(),true);
			Injection.Init(new InjectionWeb(),true);
			ViewModelBase.TimeMinimumLengthLoadingMS=0;
			PersistentProperties.AppCur=AlvoNorTarget.eClipboard;
			PersistentProperties.EConnectorVersion=new System.Version(22,4);
			PersistentProperties.ByodToken="";
			//No clinician signed in on the kiosk (an earlier test's stays signed in in the device's preferences: a plan signed would return to their home).
			PritaVia.Shared.eClipboard.Common.PreferenceXamCache.Inst.CurUserNum=0;
			MasterPage page=new MasterPage();
			NavigationManager.Inst.MainPage=page;
			Platform.MainLoop.Pump();
			return page;
		}

		///<summary>Ends the managers that the master page started (the signal processor's timer would run on into the next test) and drops
		///its checks from the app's navigation (they would move the next pages' toolbar items).</summary>
		public static void End() {
			Platform.MainLoop.Run(ManagerAbs.EndAllManagers());
			NavigationManager.Inst.CanNavigate=null;
			NavigationManager.Inst.TrySetupClinicalDisplay=null;
		}

		///<summary>The page that the detail shows on top.</summary>
		public static Page TopPage => NavigationManager.Inst.GetTopPage();
	}

	///<summary>A test of the check-in app on its screen, as a person types and taps there; the app's managers end with the test.</summary>
	public abstract class EClipboardAppTest : IDisposable {
		protected readonly Platform.Screen _screen=new Platform.Screen();

		public void Dispose() {
			EClipboardApp.End();
		}

		///<summary>Taps the first line that holds the text and shows the screen again.</summary>
		protected string Tap(string line) {
			_screen.Render();
			Xunit.Assert.True(_screen.Tap(_screen.Find(line)),line+"\n"+_screen.Render());
			Platform.MainLoop.Pump();
			return _screen.Render();
		}

		///<summary>Signs on the pad shown, once it has taken the signature that it shows (a moment after it shows, as a person's finger
		///comes).</summary>
		protected void Sign() {
			System.Threading.Thread.Sleep(200);
			Platform.MainLoop.Pump();
			Tap("[signature] blank");
		}

		///<summary>Types into the first line that holds the text.</summary>
		protected void Type(string line,string text) {
			_screen.Render();
			Xunit.Assert.True(_screen.Type(_screen.Find(line),text),line);
			Platform.MainLoop.Pump();
		}
	}
}
