using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Patient;
using Xamarin.Forms;

namespace Tests.Patient {
	///<summary>The patient check-in app as the demo sign-in leaves it: the device's services that the head registers, the demo services as
	///InjectionWeb registers them, and the check-in master page, which validates the device and shows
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
}
