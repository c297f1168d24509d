namespace RenneRen
{
	/// <summary>
	/// Send categories implicitly numbered from Other at 0, so inserting a member renumbers the
	/// members after it.
	/// </summary>
	public enum SmsSendType
	{
		Other
			  ,
		Direct,
		Recall,
		Reminder,
		Confirmation,
		ASAP,
		Verify,
		Statements,
		AutoReply,
		ODMobile,
	}
}
