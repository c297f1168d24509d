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

		[Fact]
		public void SmsSettings_ASwitchTurnedOn_IsSavedToTheDeviceDatabase() {
			Start();
			DatabaseAbs.Inst=new ODMobileDatabase("SmsSettingsTest",0,new Version(22,4),"");
			Platform.MainLoop.Run(DatabaseAbs.Inst.SQLiteConnection.CreateTableAsync<PreferenceXam>());
			Platform.MainLoop.Run(PritaVia.Shared.PreferenceXamCache.Inst.ClearAll());
			//The settings menu's SMS item shows this view, which makes its own view model.
			SmsSettingsVM vm=(SmsSettingsVM)new SmsSettings().BindingContext;
			Assert.False(vm.DoFilterAutomatedMessages);
			vm.DoFilterAutomatedMessages=true;
			Assert.True(PritaVia.Shared.PreferenceXamCache.Inst.DoFilterAutomatedMessages);
			//The write to the database runs in the background: a fresh cache reads it back once it lands.
			PritaVia.Shared.PreferenceXamCache cacheRead=new PritaVia.Shared.PreferenceXamCache();
			for(int i=0;i<500 && !cacheRead.DoFilterAutomatedMessages;i++) {
				Task.Delay(20).Wait();
				Platform.MainLoop.Run(cacheRead.FillPreferenceCache());
			}
			Assert.True(cacheRead.DoFilterAutomatedMessages);
		}
	}
}
