/*
 * Bug submission reply: a success flag on top of the base validity and error text.
 */
namespace RenneRen {
	public class BugSubmissionResultX : XamModelResultHQ {
		public bool IsSuccessful;
	}
}
