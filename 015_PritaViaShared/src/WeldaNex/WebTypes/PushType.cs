namespace WeldaNex.WebTypes {
	/// <summary>
	/// Values are implicit ordinals, so inserting a member renumbers all later ones; add new types
	/// at the end. Payload args carry keys such as PatNum, TreatPlanNum and PayPlanNum, as each
	/// member's example shows.
	/// </summary>
	public enum PushType {
		/// <summary>
		/// None is the zero value, so an unset type reads as None.
		/// </summary>
		None,
		///<summary>Run by middle tier to let devices know they may start checkin process</summary>
		CI_CheckinPatient,
		///<summary>Run by ODFoundation Action to let devices know that they need to wait for a new sheet to be made</summary>
		CI_AddSheet,
		///<summary>Run by ODFoundation Action to let devices know that they need to remove a sheet</summary>
		CI_RemoveSheet,
		///<summary>This is called when staff interrupt a device's flow to manually type in patient data (Future Feature)</summary>
		CI_GoToCheckin,
		///<summary>Called when the value of an eclipboard preference is changed</summary>
		CI_NewEClipboardPrefs,
		///<summary>Called when a MobileAppDevice has IsAllowed set to True</summary>
		CI_IsAllowedChanged,
		///<summary>Called when a new text message is received</summary>
		ODM_NewTextMessage,
		///<summary>Called when converted to push. Instructs mobile device to logout the UserOD. Called when ApptSaved AND the UserOD Owns that appointment.</summary>
		ODM_LogoutODUser,
		///<summary>Example payload: {type:'CI_TreatmentPlans', args:{'PatNum':9999, 'TreatPlanNum':0}}</summary>
		CI_TreatmentPlan,
		///<summary>Example payload: {type:'CI_RemoveTreatmentPlans', args:{'PatNum':9999, 'TreatPlanNum':0}}</summary>
		CI_RemoveTreatmentPlan,
		///<summary>Example payload: {type:'CI_SendPayment', args:{'PatNum':9999, 'PayNote':'copay', 'Amount':50, 'CardNum':9999}}</summary>
		CI_SendPayment,
		///<summary>Example payload: {type:'CI_RefreshPayment', args:{'newToken':'token'}}</summary>
		CI_RefreshPayment,
		/// <summary>Example payload: {type:'CI_PaymentPlans', args:{'PatNum':9999, 'PayPlanNum':0}}</summary>
		CI_PaymentPlan,
		///<summary>Example payload: {type:'CI_RemovePaymentPlans', args:{'PatNum':9999, 'PayPlanNum':0}}</summary>
		CI_RemovePaymentPlan,
		///<summary>Example payload: {type:'ODM_Erx', args:{'PatNum':9999}}</summary>
		ODM_Erx,
		///<summary>Example payload: {type:'ODM_ErxPatient', args:{'PatNum':9999}}</summary>
		ODM_ErxPatient,
	}
}
