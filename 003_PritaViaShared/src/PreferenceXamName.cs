/*
 * Names the app preferences that are stored. Each member's PreferenceXamInfo attribute gives the
 * value type, a default written as text, a boolean flag, and the app targets that use it. Every
 * default is a string literal whatever the type, such as "0" for bools, numbers and dates, so how
 * a default reads depends on the declared type. Most entries list all three targets; the comments
 * below note the ones that do not.
 */
using System;
using PritaVia.Base;
using PritaVia.Shared.Pages.Common;

namespace PritaVia.Shared
{
	public enum PreferenceXamName
	{
		/// <summary>
		/// String preference whose default is the empty string.
		/// </summary>
		[PreferenceXamInfo(typeof(string), "", true, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		Pin,
		[PreferenceXamInfo(typeof(int), "0", true, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		PinFailedAttempts,
		/// <summary>
		/// One of the entries whose third argument is false; the others are ClinicNum,
		/// CurUserPinExpirey, PinExpireyFrequency, PinLength and CurPatNum.
		/// </summary>
		[PreferenceXamInfo(typeof(string), "", false, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		DeviceID,
		/// <summary>
		/// Listed only for AppMobile, with a DateTime type and a default of "0".
		/// </summary>
		[PreferenceXamInfo(typeof(DateTime), "0", true, AlvoNorTarget.AppMobile)]
		DateTimeLastSmsSignal,
		[PreferenceXamInfo(typeof(bool), "0", true, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		IsBioAuthEnabled,
		[PreferenceXamInfo(typeof(bool), "0", true, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		IsPinEnabled,
		/// <summary>
		/// Listed for AppMobile and AppProvider only.
		/// </summary>
		[PreferenceXamInfo(typeof(bool), "0", true, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		DoFilterAutomatedMessages,
		/// <summary>
		/// Defaults to "1", while the other bool entries default to "0".
		/// </summary>
		[PreferenceXamInfo(typeof(bool), "1", true, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		DoVibrateOnNewMessage,
		/// <summary>
		/// The default "Immediately" is spelled like the LockFrequency member name, so renaming
		/// that member would leave this text out of step.
		/// </summary>
		[PreferenceXamInfo(typeof(LockFrequency), "Immediately", true, AlvoNorTarget.AppMobile, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppProvider)]
		LockFrequency,
		[PreferenceXamInfo(typeof(long), "0", true, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		CurUserNum,
		[PreferenceXamInfo(typeof(string), "", true, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		CurUserName,
		[PreferenceXamInfo(typeof(long), "0", false, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		ClinicNum,
		[PreferenceXamInfo(typeof(bool), "0", true, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		UseAltPerioFlow,
		[PreferenceXamInfo(typeof(bool), "0", true, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		ShowPerioVoiceText,
		[PreferenceXamInfo(typeof(long), "0", true, AlvoNorTarget.AppMobile, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppProvider)]
		ApptViewNum,
		/// <summary>
		/// Listed for AppEClipboard and AppProvider only, not AppMobile.
		/// </summary>
		[PreferenceXamInfo(typeof(DateTime), "0", false, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppProvider)]
		CurUserPinExpirey,
		/// <summary>
		/// Same targets as CurUserPinExpirey, with a default of "1".
		/// </summary>
		[PreferenceXamInfo(typeof(int), "1", false, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppProvider)]
		PinExpireyFrequency,
		/// <summary>
		/// Default is "5".
		/// </summary>
		[PreferenceXamInfo(typeof(int), "5", false, AlvoNorTarget.AppMobile, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppProvider)]
		PinLength,
		[PreferenceXamInfo(typeof(long), "0", false, AlvoNorTarget.AppMobile, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppProvider)]
		CurPatNum
	}
}
