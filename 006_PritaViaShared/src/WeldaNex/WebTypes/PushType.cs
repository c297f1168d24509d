namespace WeldaNex.WebTypes {
	///<summary>The generic types of push notifications we can send to the mobile app.
	///Used by IPushNotificationUtils.PushNotificationForPat() to determine which internal method to call.</summary>
	public enum PushType {
		///<summary>0 - Default value. Nothing to process.</summary>
		None,
		///<summary> 1 - Send a CI_CheckinPatient Push notification to mobile device when pat is checked in by an OD user.</summary>
		CI_CheckinPatient,
		///<summary> add sheet to queue of waiting sheets to be filled out for a pat.</summary>
		CI_AddSheet,
		///<summary> remove sheet from queue of waiting sheets to be filled out for a pat.</summary>
		CI_RemoveSheet,
		///<summary> tell pat to go to either a specific sheet or eclipboard home screen.</summary> 
		CI_GoToCheckin,
		///<summary> 5 - Send a CI_NewEClipboardPrefs Push notification to all devices so they can update prefs in their settings cache.</summary>
		CI_NewEClipboardPrefs,
		///<summary> 6 - Send a CI_IsAllowedChanged Push notification to mobile device(s). Not tied to any DB tables.</summary>
		CI_IsAllowedChanged,
		///<summary> 7 - Send a ODM_NewTextMessage Push notification to OD Mobile device(s). Not tied to any DB tables.</summary>
		ODM_NewTextMessage,
		///<summary> 8 - Send a Logout push notification to the mobile device of the current user. Used when JobPerm changes.</summary>
		ODM_LogoutODUser,
		///<summary>9 - Send a CI_TreatmentPlan push notification when a treatment plan is added.</summary>
		CI_TreatmentPlan,
		///<summary>10 - Remove pending treatment plan signatures from the target patient's devices.</summary>
		CI_RemoveTreatmentPlan
	}
}
