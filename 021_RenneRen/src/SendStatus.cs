namespace RenneRen {
/// <summary>
/// Values are positional from 0, so reordering changes what stored statuses mean; Success is 0.
/// </summary>
public enum SendStatus {
	///<summary>0- Default value for the database. This means the text message sent successfully.</summary>
	Success,
	///<summary>1- Do not retry. The Api notified us explicitly that there was no internet access.</summary>
	FailedNoInternet,
	///<summary>2- Resend message.</summary>
	Pending,
	///<summary>3- Generic error occurred. Do not resend message.</summary>
	Failed,
	///<summary>4- The server or the app itself failed while sending, as opposed to a failed connection.</summary>
	SystemFailure,
	NotSent,
	Error,
	Blue,
	///<summary>A failure that can be neither retried nor deleted.</summary>
	IpFailNoBsod,
	//The same statuses under the names that the older pages use.
	Sending=Pending,
	WithError=SystemFailure
}








}
