using System;
using Platform;
using PritaVia.Base;
using Xunit;

namespace Tests.Patient {
	///<summary>eClipboard's About page, from the menu: the office's versions and the device, whose custom name is kept once the page is left.</summary>
	public class AboutTests : EClipboardAppTest {
		[Fact]
		public void About_ShowsTheVersions_AndKeepsTheDevicesNameOnLeaving() {
			EClipboardApp.Start();
			Tap("[menu]");
			Assert.Contains("App Version: "+typeof(Injection).Assembly.GetName().Version,Tap("About"));
			Type("[entry] Custom Device Name","Front desk");
			_screen.Back();
			MainLoop.Pump();
			Assert.Equal("Front desk",PersistentProperties.DeviceName);
			Tap("[menu]");
			Assert.Contains("[entry] Custom Device Name: Front desk",Tap("About"));
		}
	}
}
