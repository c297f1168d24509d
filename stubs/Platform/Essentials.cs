// Stand-in for the device side of Xamarin.Essentials 1.8.1. Off-device the package has only its reference build, whose every
// platform member throws NotImplementedInReferenceAssemblyException; on an Android device its Android build answers. This
// fills the platform members that the app calls (display, main thread, device info, connectivity, clipboard, launcher,
// vibration) with the plainest working answers, by replacing them at run time (Harmony), without changing the package.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using HarmonyLib;
using Xamarin.Essentials;

namespace Platform {
	///<summary>The device answers to the Xamarin.Essentials members the app calls.</summary>
	public static class Essentials {
		private static bool _isHooked;
		private static string _clipboard;
		///<summary>The links that Launcher and Device.OpenUri opened.</summary>
		public static readonly List<string> Opened=new List<string>();

		public static void Hook() {
			if(_isHooked) {
				return;
			}
			_isHooked=true;
			var harmony=new Harmony("Platform.Essentials");
			void replace(Type type,string member,string with) {
				MethodBase original=AccessTools.Method(type,member)??AccessTools.PropertyGetter(type,member);
				harmony.Patch(original,prefix:new HarmonyMethod(typeof(Essentials),with));
			}
			replace(typeof(DeviceDisplay),"GetMainDisplayInfo",nameof(Display));
			replace(typeof(DeviceDisplay),"StartScreenMetricsListeners",nameof(Skip));
			replace(typeof(DeviceDisplay),"StopScreenMetricsListeners",nameof(Skip));
			replace(typeof(MainThread),"PlatformIsMainThread",nameof(IsMainThread));
			replace(typeof(MainThread),"PlatformBeginInvokeOnMainThread",nameof(BeginInvoke));
			replace(typeof(DeviceInfo),"GetPlatform",nameof(Platform));
			replace(typeof(DeviceInfo),"GetIdiom",nameof(Idiom));
			replace(typeof(DeviceInfo),"GetDeviceType",nameof(DeviceType));
			replace(typeof(DeviceInfo),"GetModel",nameof(Name));
			replace(typeof(DeviceInfo),"GetManufacturer",nameof(Name));
			replace(typeof(DeviceInfo),"GetDeviceName",nameof(Name));
			replace(typeof(DeviceInfo),"GetVersionString",nameof(Version));
			replace(typeof(Connectivity),"PlatformNetworkAccess",nameof(Network));
			replace(typeof(Connectivity),"PlatformConnectionProfiles",nameof(Profiles));
			replace(typeof(Connectivity),"StartListeners",nameof(Skip));
			replace(typeof(Connectivity),"StopListeners",nameof(Skip));
			replace(typeof(Clipboard),"PlatformSetTextAsync",nameof(SetText));
			replace(typeof(Clipboard),"PlatformGetTextAsync",nameof(GetText));
			replace(typeof(Clipboard),"PlatformHasText",nameof(HasText));
			replace(typeof(Clipboard),"StartClipboardListeners",nameof(Skip));
			replace(typeof(Clipboard),"StopClipboardListeners",nameof(Skip));
			replace(typeof(Launcher),"PlatformCanOpenAsync",nameof(CanOpen));
			replace(typeof(Launcher),"PlatformTryOpenAsync",nameof(Open));
			harmony.Patch(AccessTools.Method(typeof(Launcher),"PlatformOpenAsync",new[] { typeof(Uri) }),prefix:new HarmonyMethod(typeof(Essentials),nameof(OpenUri)));
			replace(typeof(Vibration),"PlatformVibrate",nameof(Skip));
			replace(typeof(Vibration),"PlatformCancel",nameof(Skip));
		}

		// Each replacement returns false: the package's own (throwing) body is skipped.
		private static bool Skip() => false;
		/// <summary>
		/// Always reports a 1200 by 1920 portrait screen at density 1.5, unlike Xamarin.Essentials
		/// on Android, which reports the device's real display.
		/// </summary>
		private static bool Display(ref DisplayInfo __result) { __result=new DisplayInfo(1200,1920,1.5,DisplayOrientation.Portrait,DisplayRotation.Rotation0); return false; }
		private static bool IsMainThread(ref bool __result) { __result=MainLoop.IsMainThread; return false; }
		private static bool BeginInvoke(Action __0) { MainLoop.Post(__0); return false; }
		private static bool Platform(ref DevicePlatform __result) { __result=DevicePlatform.Android; return false; }
		private static bool Idiom(ref DeviceIdiom __result) { __result=PlatformServices.IsPhone ? DeviceIdiom.Phone : DeviceIdiom.Tablet; return false; }
		private static bool DeviceType(ref DeviceType __result) { __result=Xamarin.Essentials.DeviceType.Virtual; return false; }
		private static bool Name(ref string __result) { __result="Host"; return false; }
		private static bool Version(ref string __result) { __result="13"; return false; }
		private static bool Network(ref NetworkAccess __result) { __result=NetworkAccess.Internet; return false; }
		private static bool Profiles(ref IEnumerable<ConnectionProfile> __result) { __result=new[] { ConnectionProfile.Ethernet }; return false; }
		/// <summary>
		/// The text is kept in a static field shared with GetText and HasText, not on the system
		/// clipboard that Xamarin.Essentials uses; HasText gives false for null or empty text.
		/// </summary>
		private static bool SetText(string __0,ref Task __result) { _clipboard=__0; __result=Task.CompletedTask; return false; }
		private static bool GetText(ref Task<string> __result) { __result=Task.FromResult(_clipboard); return false; }
		private static bool HasText(ref bool __result) { __result=!string.IsNullOrEmpty(_clipboard); return false; }
		/// <summary>
		/// Always answers true, unlike Xamarin.Essentials on Android, which asks the system whether
		/// an app can handle the link.
		/// </summary>
		private static bool CanOpen(ref Task<bool> __result) { __result=Task.FromResult(true); return false; }
		private static bool Open(Uri __0,ref Task<bool> __result) { Opened.Add(__0.ToString()); __result=Task.FromResult(true); return false; }
		private static bool OpenUri(Uri __0,ref Task __result) { Opened.Add(__0.ToString()); __result=Task.CompletedTask; return false; }
	}
}
