using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace WeldaNex.WebTypes {
	/// <summary>
	/// Payload describing what a received push notification refers to.
	/// </summary>
	public class PushNotificationAction {
		/// <summary>The type of push notification this message represents.</summary>
		public PushType TypeOfPush;
		/// <summary>
		/// No rule on this list is shown beyond its type.
		/// </summary>
		public List<long> ListPrimaryKeys;
		/// <summary>Corresponds to the notification tags that were sent to the device that received the alert.</summary>
		public List<string> ListTags;
	}
}
