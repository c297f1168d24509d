using System;
using System.Threading.Tasks;
using PritaVia.Base;
using TinyIoC;
using Xamarin.Forms;

namespace Tests.ODMobile {
	///<summary>The staff app as its start leaves it for a page: the platform, the app's resources (as App.xaml gives them), the device's
	///services that the head registers, the given demo services, and a navigation page to push onto.</summary>
	public static class ODMobileApp {
		private class Registration : Injection.IInjectionRegistration {
			public Action<TinyIoCContainer> RegisterServices;

			public void Register(bool useDemoServices,TinyIoCContainer container) {
				RegisterServices?.Invoke(container);
			}
		}

		public static void Start(Action<TinyIoCContainer> registerServices=null) {
			TestPlatform.Init();
			Injection.IsUnitTesting=true;
			new Application { Resources=new PritaViaResourceDictionary() };
			Injection.Init(new Platform.DeviceServices(),true);
			Injection.Init(new Registration { RegisterServices=registerServices },true);
			ViewModelBase.TimeMinimumLengthLoadingMS=0;
			PersistentProperties.AppCur=AlvoNorTarget.ODMobile;
			NavigationManager.Inst.SetRootNavgation(new ContentPage());
			NavigationManager.Inst.MainPage=NavigationManager.Inst.GetNavigationPage();
		}

		public static T Run<T>(Task<T> task) {
			Platform.MainLoop.Run(task);
			return task.Result;
		}
	}
}
