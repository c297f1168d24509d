using System;
using System.Collections.Concurrent;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using Xamarin.Essentials;
using RenneRen;

namespace PritaVia.Shared
{
	/// <summary>
	/// Each member declares its value type and a default written as a string, so the default must
	/// parse to that type. Booleans use "0" for off and "1" for on, numbers and
	/// DateTimeLastSmsSignal use "0", and LockFrequency names an enum member, so renaming
	/// Immediately breaks that default. The third argument is false only for DeviceID and
	/// ClinicNum. Members listing baseMobileHqMiddle as well as mobile are declared for both
	/// targets. Values are implicit, so inserting a member before others renumbers every later
	/// member. Add new ones at the end.
	/// </summary>
	public enum PreferenceXamName {
		#region Mobile Devices
		/// <summary>
		/// Device specific: Pin
		/// </summary>
		[PreferenceXamInfo(typeof(string), "", true, AlvoNorTarget.mobile
			)]
		Pin,

		/// <summary>
		/// Device specific: PinFailedAttempts
		/// </summary>
		[PreferenceXamInfo(typeof(int), "0", true, AlvoNorTarget.mobile
			)]
		PinFailedAttempts,

		/// <summary>
		/// Device specific: This is the OS's unsique identifier for the mobile device.
		/// </summary>
		[PreferenceXamInfo(typeof(string), "", false, 
			 AlvoNorTarget.baseMobileHqMiddle
			,AlvoNorTarget.mobile
			)]
		DeviceID,

		/// <summary>
		/// Device specific: DateTime of last MobileAppDeviceSignal that was sent to the server. Used for signals throttling.
		/// </summary>
		[PreferenceXamInfo(typeof(DateTime), "0", true, AlvoNorTarget.mobile)]
		DateTimeLastSmsSignal,

		/// <summary>
		/// Device specific: Determines if biometric authentication is enabled or not.
		/// </summary>
		[PreferenceXamInfo(typeof(bool), "0", true, AlvoNorTarget.mobile)]
		IsBioAuthEnabled,

		/// <summary>
		/// Device specific: Determines if the pin is enabled or not.
		/// </summary>
		[PreferenceXamInfo(typeof(bool), "0", true, AlvoNorTarget.mobile)]
		IsPinEnabled,

		/// <summary>
		/// Device specific: Determines if Automated SMS messages should have their notifications filtered out. 
		/// </summary>
		[PreferenceXamInfo(typeof(bool), "0", true, AlvoNorTarget.mobile)]
		DoFilterAutomatedMessages,

		/// <summary>
		/// Device specific: Determines if a vibration will occur when a notification is received or not. 
		/// </summary>
		[PreferenceXamInfo(typeof(bool), "1", true, AlvoNorTarget.mobile)]
		DoVibrateOnNewMessage,
		#endregion

		/// <summary>
		/// Determines how often the lock screen should activate.
		/// </summary>
		[PreferenceXamInfo(typeof(LockFrequency), "Immediately", true, AlvoNorTarget.mobile)]
		LockFrequency,

		/// <summary>
		/// Device specific: Used to retrieve the current user's Identificatoin number. 
		/// Necessary for server calls. 
		/// </summary>
		[PreferenceXamInfo(typeof(long), "0", true, 
			AlvoNorTarget.baseMobileHqMiddle
			,AlvoNorTarget.mobile)]
		CurUserNum,

		/// <summary>
		/// Device specific: Username of the currently logged in user.  
		/// This will not know if the username was changed after log in.
		/// </summary>
		[PreferenceXamInfo(typeof(string), "", true, AlvoNorTarget.mobile)]
		CurUserName,

		/// <summary>
		/// Device specific: Used to hold ClinicNum that the device and/or user has been restricted to.
		/// </summary>
		[PreferenceXamInfo(typeof(long), "0", false,
			AlvoNorTarget.baseMobileHqMiddle,
			AlvoNorTarget.mobile)]
		ClinicNum,
		/// <summary>
		/// Make boolean for mobile to use when deciding if new perio UI should be used 
		/// </summary>
		[PreferenceXamInfo(typeof(bool), "0", true,
			AlvoNorTarget.baseMobileHqMiddle,
			AlvoNorTarget.mobile)]
		UseAltPerioFlow,
		/// <summary>
		/// Make boolean for mobile to use when deciding if the perio UI should show the text displaying recording the number during voice commands.
		/// </summary>
		[PreferenceXamInfo(typeof(bool), "0", true,
			AlvoNorTarget.baseMobileHqMiddle,
			AlvoNorTarget.mobile)]
		ShowPerioVoiceText,
		/// <summary>
		/// Device specific: Used to to determine what Named Appt View is being used.  Set to 0 by default for Primary View.
		/// </summary>
		[PreferenceXamInfo(typeof(long), "0", true,
			AlvoNorTarget.mobile)]
		ApptViewNum,
	}
}
