using System;
using PritaVia.Shared.MobileWeb;
using PritaVia.Base;

namespace PritaVia.Shared
{
    /// <summary>
    /// Keys for values stored on the device. Each attribute gives the stored type, a default as a
    /// string, a flag, and the apps that use the key.
    /// </summary>
    public enum PreferenceXamName
    {
		///<summary>The pin used to unlock the app.</summary>
		[PreferenceXamInfo(typeof(string), "",true,AlvoNorTarget.MobileWeb)]
		Pin,
		///<summary>The number of failed attempts to unlock the app.</summary>
		[PreferenceXamInfo(typeof(int), "0",true,AlvoNorTarget.MobileWeb)]
		PinFailedAttempts,
		///<summary>Guid that uniquely identifies the customer's mobile device.</summary>
		[PreferenceXamInfo(typeof(string), "",false,AlvoNorTarget.Checkin,AlvoNorTarget.MobileWeb)]
		DeviceID,
		///<summary>The time that the last SMS signal was pulled down.</summary>
		[PreferenceXamInfo(typeof(DateTime), "0",true,AlvoNorTarget.MobileWeb)]
		DateTimeLastSmsSignal,
		///<summary>Yes if bio auth is enabled.</summary>
		[PreferenceXamInfo(typeof(Boolean), "0",true,AlvoNorTarget.MobileWeb)]
		IsBioAuthEnabled,
		///<summary>True if Pin account option is enabled.</summary>
		[PreferenceXamInfo(typeof(Boolean), "0",true,AlvoNorTarget.MobileWeb)]
		IsPinEnabled,
		///<summary>True if SMS messages should be filtered.</summary>
		[PreferenceXamInfo(typeof(Boolean), "0",true,AlvoNorTarget.MobileWeb)]
		DoFilterAutomatedMessages,
		///<summary>True if the phone should vibrate when a SMS comes in.</summary>
		[PreferenceXamInfo(typeof(Boolean), "1",true,AlvoNorTarget.MobileWeb)]
		DoVibrateOnNewMessage,
		///<summary>Dropdown options for app lock frequency.</summary>
		[PreferenceXamInfo(typeof(LockFrequency), "Immediately",true,AlvoNorTarget.MobileWeb)]
		LockFrequency,
		///<summary>The user num for the current user.</summary>
		[PreferenceXamInfo(typeof(long), "0",true,AlvoNorTarget.Checkin,AlvoNorTarget.MobileWeb)]
		CurUserNum,
		///<summary>The user name of the current user.</summary>
		[PreferenceXamInfo(typeof(string), "",true,AlvoNorTarget.MobileWeb)]
		CurUserName,
		///<summary>The current clinic number.</summary>
		[PreferenceXamInfo(typeof(long), "0",false,AlvoNorTarget.Checkin,AlvoNorTarget.MobileWeb)]
		ClinicNum,
		///<summary>Will be true if the new and improved EClipboard prefs are set to use the alternate perio flow.</summary>
		[PreferenceXamInfo(typeof(bool), "0",true,AlvoNorTarget.Checkin,AlvoNorTarget.MobileWeb)]
		UseAltPerioFlow,
		///<summary>Will be true if the new and improved EClipboard prefs are set to show perio voice text.</summary>
		[PreferenceXamInfo(typeof(bool), "0",true,AlvoNorTarget.Checkin,AlvoNorTarget.MobileWeb)]
		ShowPerioVoiceText,
	}
}
