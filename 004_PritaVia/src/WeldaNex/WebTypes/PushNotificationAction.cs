using System.Collections.Generic;

namespace WeldaNex.WebTypes {
	/// <summary>
	/// One push request: what kind of push, which records it targets, and the tags sent with it.
	/// </summary>
	public class PushNotificationAction {
		public PushType TypeOfPush;
		///<summary>Typically this will be the list of PatNums that will be pushed.  If this is empty, the entire clinic will get the push.</summary>
		public List<long> ListPrimaryKeys;
		public List<string> ListTags;
	}
}
