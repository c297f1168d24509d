using System.Collections.Generic;

namespace WeldaNex.WebTypes
{
	///<summary>Only used if custom data needs to be sent down with the push notification.</summary>
	public class PushNotificationAction
	{
		/// <summary>
		/// Says which kind of push this is, so receivers know how to read the keys and tags.
		/// </summary>
		public PushType TypeOfPush;
		public List<long> ListPrimaryKeys;
		public List<string> ListTags;
	}
}
