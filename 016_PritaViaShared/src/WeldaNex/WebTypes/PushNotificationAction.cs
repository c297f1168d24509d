/*
 * Carries a push type with the primary keys and tags it concerns.
 */
using System.Collections.Generic;

namespace WeldaNex.WebTypes
{
	public class PushNotificationAction
	{
		public PushType TypeOfPush;
		public List<long> ListPrimaryKeys;
		public List<string> ListTags;

	}
}
