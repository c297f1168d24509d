using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;
using Tests.ODMobile;
using Xunit;

namespace Tests.Staff {
	///<summary>The staff app's menu tab and its settings, tapped on the screen as on the device.</summary>
	public class SettingsTests {
		///<summary>The office's security log: the entries written to it.</summary>
		private class SecurityLog : PritaVia.Shared.eClipboard.Common.ISecurityLogs {
			/// <summary>
			/// Entries are kept in call order, so the logoff test can compare the whole list with
			/// one expected entry.
			/// </summary>
			public List<(SecurityLogX.PermissionXs,long,string)> ListEntries=new List<(SecurityLogX.PermissionXs,long,string)>();

			public Task MakeLogEntry(SecurityLogX.PermissionXs permType,long userNum,string logText) {
				ListEntries.Add((permType,userNum,logText));
				return Task.CompletedTask;
			}
		}

		/// <summary>
		/// Preferences outlive a test, so PIN, failed attempts and biometrics are reset first. The
		/// first Render is needed because Find reads the lines of the last render.
		/// </summary>
		private static Platform.Screen Start() {
			ODMobileApp.Start();
			Injection.RegisterCaches(new MobileCacheX { UserCur=new UserOdX { UserName="doctordemo" },IsErxEnabled=true },new ClinicCache());
			PreferenceXamCache.Inst.IsPinEnabled=false;
			PreferenceXamCache.Inst.Pin="";
			PreferenceXamCache.Inst.PinFailedAttempts=0;
			PreferenceXamCache.Inst.IsBioAuthEnabled=false;
			//The master page's menu tab.
			Platform.MainLoop.Run(NavigationManager.Inst.PushAsync(new MoreOptionsPage()));
			Platform.Screen screen=new Platform.Screen();
			screen.Render();
			return screen;
		}

		/// <summary>
		/// With after=1 the line below the text is tapped, where a setting's switch is rendered
		/// under its label. The text is the assert message, so a failed tap names its line.
		/// </summary>
		private static void Tap(Platform.Screen screen,string text,int after=0) {
			Assert.True(screen.Tap(screen.Find(text)+after),text);
			// Pump lets the navigation or popup that the tap started run, and Render refreshes the
			// lines for the next Find.
			Platform.MainLoop.Pump();
			screen.Render();
		}

		[Fact]
		public void Menu_ListsTheStaffPages_AndItsSettingsOpenSecurityAndSms() {
			Platform.Screen screen=Start();
			MoreOptionsVM vm=(MoreOptionsVM)NavigationManager.Inst.GetTopPage().BindingContext;
			// The menu titles are compared in order, so any reordered, added or missing item
			// fails.
			Assert.Equal(new[] { "Reports","Patient Images","Pharmacies","eRx","Settings","Switch User","About","Troubleshoot","Logout" },vm.ListMenuItems.Select(x => x.Title));
			Tap(screen,"Settings");
			Tap(screen,"Security");
			Assert.Contains("Use Pin Code",screen.Render());
			Tap(screen,"SMS");
			Assert.Contains("Filter Automated Messages:",screen.Render());
			//The troubleshoot page offers the push network test and connects to nothing until it is run.
			Platform.MainLoop.Run(NavigationManager.Inst.PopAsync());
			// Find reads the last render, so the page under the popped one is rendered before
			// Troubleshoot is tapped.
			screen.Render();
			Tap(screen,"Troubleshoot");
			Assert.Contains("Push Network Test",screen.Render());
			Assert.Empty(((PritaVia.Shared.eClipboard.Common.TroubleshootVm)NavigationManager.Inst.GetTopPage().BindingContext).ListPushNetworkResults);
		}

		[Fact]
		public void SecuritySettings_ThePinSwitchAsksForAPin_AShortOneIsRefused_OnlyItsHashIsKept() {
			Platform.Screen screen=Start();
			Tap(screen,"Settings");
			Tap(screen,"Security");
			// Tapping the switch opens the PIN popup, which must be the only popup on the stack.
			Tap(screen,"Use Pin Code",1);
			PinInputVM vmPin=(PinInputVM)Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Single().BindingContext;
			// "12" has two digits, so Set Pin is refused with an error and the PIN stays off.
			screen.Type(screen.Find("[entry] Pin"),"12");
			Tap(screen,"Set Pin");
			Assert.Contains("Pin must be four digits.",vmPin.Errors);
			Assert.False(PreferenceXamCache.Inst.IsPinEnabled);
			screen.Type(screen.Find("[entry] Pin"),"1234");
			Tap(screen,"Set Pin");
			Assert.Empty(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack);
			Assert.True(PreferenceXamCache.Inst.IsPinEnabled);
			// The stored Pin is the SHA-512 hash of "1234", not the digits themselves.
			Assert.Equal(EncryptionUtils.HashSHA512("1234"),PreferenceXamCache.Inst.Pin);
			// The line right after "Use Pin Code" is its switch, which must now render as on.
			Assert.Contains("[switch] on",screen.Render().Split('\n').SkipWhile(x => !x.Contains("Use Pin Code")).ElementAt(1));
		}

		[Fact]
		public void SecurityLogs_SigningOff_LogsTheUserOffByName() {
			SecurityLog securityLog=new SecurityLog();
			ODMobileApp.Start(container => {
				new InjectionWeb().Register(true,container);
				container.Register<PritaVia.Shared.eClipboard.Common.ISecurityLogs>(securityLog);
			});
			// A GUID in the database name gives this run its own file, so data from another test
			// is not read.
			DatabaseAbs.Inst=new TelbeTixDatabase("SettingsTests"+Guid.NewGuid().ToString("N"),0,new Version(22,4),"");
			Platform.MainLoop.Run(DatabaseAbs.Inst.Initialize());
			PreferenceXamCache.Inst.CurUserName="doctordemo";
			PreferenceXamCache.Inst.CurUserNum=1;
			//Signing off from the staff sign-in page (the versioned logout that a sign-in sets is not set here).
			LogoutEvents.SetVersionedLogout(null);
			MWLoginVM vm=new MWLoginVM();
			Platform.MainLoop.Run(vm.LogoutCommand.ExecuteAsync());
			// The entry's user number 1 and the name doctordemo come from the preferences set
			// above.
			Assert.Equal(new[] { (SecurityLogX.PermissionXs.ODMobileLogoff,1L,"User: doctordemo has logged off of OD Mobile") },securityLog.ListEntries);
		}

		[Fact]
		public void SmsSettings_FilterAutomatedMessages_ShowsAnAutomatedTextByItsKind() {
			Platform.Screen screen=Start();
			// With the filter off, the converter returns a reminder's message unchanged.
			PreferenceXamCache.Inst.DoFilterAutomatedMessages=false;
			SmsOutgoingX smsReminder=new SmsOutgoingX { Message="Your appointment is tomorrow at 9",SmsSendType=SmsSendType.AppointmentReminder };
			SmsOutgoingTextConverter converter=new SmsOutgoingTextConverter();
			Assert.Equal(smsReminder.Message,converter.Convert(smsReminder,typeof(string),null,null));
			Tap(screen,"Settings");
			Tap(screen,"SMS");
			// Turning the filter on changes how the reminder is shown, while a Custom text still
			// shows as typed.
			Tap(screen,"Filter Automated Messages:",1);
			Assert.True(PreferenceXamCache.Inst.DoFilterAutomatedMessages);
			Assert.NotEqual(smsReminder.Message,converter.Convert(smsReminder,typeof(string),null,null));
			Assert.Equal("Custom text",converter.Convert(new SmsOutgoingX { Message="Custom text",SmsSendType=SmsSendType.Custom },typeof(string),null,null));
		}
	}
}
