using System;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Staff;
using TinyIoC;
using Xamarin.Forms;
using Xunit;

namespace Tests.Small {
	public class SettingsPagesTests {
		private class Registration : Injection.IInjectionRegistration {
			public void Register(bool useDemoServices,TinyIoCContainer container) {
				container.Register<IPageNavigation,PageNavigation>();
			}
		}

		private static void Start() {
			TestPlatform.Init();
			Injection.IsUnitTesting=true;
			new Application { Resources=new PritaViaResourceDictionary() };
			Injection.Init(new Registration(),true);
			PersistentProperties.AppCur=AlvoNorTarget.ODMobile;
		}

	}
}
