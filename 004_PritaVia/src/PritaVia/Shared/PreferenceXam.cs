using System;
using System.Collections.Generic;
using System.Linq;
using RenneRen;
using PritaVia.Base;
using PritaVia.Shared.MobileWeb;
using SQLite;

namespace PritaVia.Shared {
	[Table("PreferenceXam")]
	public class PreferenceXam {
		[PrimaryKey,AutoIncrement]
		public long PreferenceXamNum{get;set;}
		/// <summary>
		/// Each preference name may occur once, so a second row for the same name fails to insert.
		/// </summary>
		[Unique]
		public PreferenceXamName PreferenceName{get;set;}
		/// <summary>
		/// Values are stored as strings and read by the type given in PreferenceXamInfo; bools use
		/// "0" and "1".
		/// </summary>
		public string ValueString{get;set;}
	}

	///<summary>All preferences used in the CheckinXam app. Make sure to update PrefDownloadHelper.ClearPrefsForClinic when adding new preferences.</summary>
	public enum PreferenceXamName {
		/// <summary>
		/// Entries are stored by enum value, so new names go at the end to keep existing rows
		/// pointing at the right preference.
		/// </summary>
		[PreferenceXamInfo(typeof(bool),defaultStrValue:"0", isODMobileUserPref:false, AlvoNorTarget.Both)]
		AnalyticsEnabled,
		[PreferenceXamInfo(typeof(bool), defaultStrValue:"0", isODMobileUserPref:true, AlvoNorTarget.Both)]
		AnalyticsEnabledChecked,
		///<summary>Saves the syncClock between app calls to enforce SyncWaitPeriod.</summary>
		[PreferenceXamInfo(typeof(long), defaultStrValue:"0", isODMobileUserPref:false, AlvoNorTarget.Both)]
		LastSyncClockElapsedMS,
		[PreferenceXamInfo(typeof(long), defaultStrValue:"0", isODMobileUserPref:false, AlvoNorTarget.Both)]
		NavRootCheckinDerived,
		[PreferenceXamInfo(typeof(long), defaultStrValue:"0", isODMobileUserPref:false, AlvoNorTarget.Both)]
		NavRootPatSheetsDerived,
		[PreferenceXamInfo(typeof(bool), defaultStrValue:"0", isODMobileUserPref:true, AlvoNorTarget.Both)]
		NoLogToFile_User,
		[PreferenceXamInfo(typeof(bool), defaultStrValue:"0", isODMobileUserPref:false, AlvoNorTarget.Both)]
		NoLogToFile_DevValue,
		//The members that the other copies of this enum add, in their order.
		/// <summary>
		/// The second argument is the default held as text, so a bool or DateTime default is
		/// written as "0" and LockFrequency as the member name "Immediately".
		/// </summary>
		[PreferenceXamInfo(typeof(string), "", true, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		Pin,
		[PreferenceXamInfo(typeof(int), "0", true, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		PinFailedAttempts,
		[PreferenceXamInfo(typeof(string), "", false, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		DeviceID,
		/// <summary>
		/// Used only by the mobile app.
		/// </summary>
		[PreferenceXamInfo(typeof(DateTime), "0", true, AlvoNorTarget.AppMobile)]
		DateTimeLastSmsSignal,
		[PreferenceXamInfo(typeof(bool), "0", true, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		IsBioAuthEnabled,
		[PreferenceXamInfo(typeof(bool), "0", true, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		IsPinEnabled,
		[PreferenceXamInfo(typeof(bool), "0", true, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		DoFilterAutomatedMessages,
		/// <summary>
		/// Defaults to on, unlike the other bool settings here, which default to "0".
		/// </summary>
		[PreferenceXamInfo(typeof(bool), "1", true, AlvoNorTarget.AppMobile, AlvoNorTarget.AppProvider)]
		DoVibrateOnNewMessage,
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
		/// Used only by the clinical and provider apps, with its third flag false like DeviceID and
		/// ClinicNum.
		/// </summary>
		[PreferenceXamInfo(typeof(DateTime), "0", false, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppProvider)]
		CurUserPinExpirey,
		[PreferenceXamInfo(typeof(int), "1", false, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppProvider)]
		PinExpireyFrequency,
		/// <summary>
		/// PIN length defaults to 5.
		/// </summary>
		[PreferenceXamInfo(typeof(int), "5", false, AlvoNorTarget.AppMobile, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppProvider)]
		PinLength,
		[PreferenceXamInfo(typeof(long), "0", false, AlvoNorTarget.AppMobile, AlvoNorTarget.AppEClipboard, AlvoNorTarget.AppProvider)]
		CurPatNum,
	}

	/// <summary>
	/// Describes type, default and apps for one preference. Bad combinations throw at the moment
	/// reflection creates the attribute.
	/// </summary>
	public class PreferenceXamInfoAttribute : Attribute{
		public Type TypeOfPreference { get; private set; }
		///<summary>The apps that use this preference.</summary>
		public System.Collections.Generic.List<AlvoNorTarget> ListAppTargets { get; private set; }
		///<summary>Specifies if this pref can be edited in the ClientDashboard by the user.</summary>
		public bool IsODMobileUserPref { get; private set; }
		///<summary>Default value if there is no preference available</summary>
		public string DefaultStrValue { get; private set; } = "";

		///<summary>Create a PrefInfoAttribute. typeOfValueString must be string or a primitive type.</summary>
		public PreferenceXamInfoAttribute(Type typeOfValueString, string defaultStrValue,bool isODMobileUserPref,params AlvoNorTarget[] appTargets) {
			TypeOfPreference=typeOfValueString;
			DefaultStrValue=defaultStrValue;
			// At least one app target is required.
			if(appTargets.IsNullOrEmpty()) {
				throw new ApplicationException("No app targets set for PreferenceXamInfoAttribute");
			}
			//Both: the two apps of the older check-in generation, the check-in app and the mobile app.
			if(appTargets.Contains(AlvoNorTarget.Both)) {
				appTargets=new[] { AlvoNorTarget.Checkin,AlvoNorTarget.MobileWeb };
			}
			// A user-editable pref must list ODMobile among its targets.
			if(isODMobileUserPref && !appTargets.Contains(AlvoNorTarget.ODMobile)) { throw new ApplicationException("IsODMobileUserPref is set to true, but ListAppTargets does not contain "+AlvoNorTarget.ODMobile.ToString()+"."); }
			IsODMobileUserPref=isODMobileUserPref;
			ListAppTargets=appTargets.ToList();
		}
	}
}
