/*
 * Holds a push type plus lists of primary keys and string tags.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace WeldaNex.WebTypes
{
	public class PushNotificationAction
	{
		public PushType TypeOfPush;
		public List<long> ListPrimaryKeys;
		public List<string> ListTags;
	}
}
