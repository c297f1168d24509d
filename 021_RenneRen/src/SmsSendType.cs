namespace RenneRen {
/// <summary>
/// Values are positional from 0, so new purposes belong at the end to keep stored numbers meaning
/// the same thing.
/// </summary>
public enum SmsSendType {
	///<summary>0 - Other</summary>
	Other,
	///<summary>1 - Direct Message</summary>
	Direct,
	///<summary>2 - Recall Notification</summary>
	Recall,
	///<summary>3 - Appointment Reminder</summary>
	Reminder,
	///<summary>4 - Appointment Confirmation</summary>
	Confirmation,
	///<summary>5 - Sent ASAP</summary>
	ASAP,
	///<summary>6 - Verify Message</summary>
	Verify,
	///<summary>7 - Statements</summary>
	Statements,
	///<summary>8 - AutoReply</summary>
	AutoReply,
	///<summary>9 - On Demand Mobile Sync</summary>
	TelbeTix,
	//The kinds that the staff app's outgoing message text names: those above under the names it gives them, then the kinds no copy holds.
	AppointmentReminder=Reminder,
	AppointmentConfirmation=Confirmation,
	Statement=Statements,
	///<summary>10 - Confirmation Request</summary>
	ConfirmationRequest=10,
	///<summary>11 - Confirmation received, appointment changed</summary>
	ConfirmationReceivedHasChanged,
	///<summary>12 - Fixed Text</summary>
	FixedText,
	///<summary>13 - Custom</summary>
	Custom,
	///<summary>14 - Review</summary>
	Review
}








}
