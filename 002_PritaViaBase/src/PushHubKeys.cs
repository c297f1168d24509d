/*
 * Reads the push hub URL, key, name and connection string from persisted settings. In debug builds
 * the first three fall back to built-in values when their stored setting is empty.
 */
using CodeBase;

namespace PritaVia.Base
{
	public static class PushHubKeys
	{
		public static string PushHubUrl
		{
			get
			{
				string pushHubUrl = PersistentProperties.PushHubUrl;
				// In release builds an empty setting is returned unchanged.
				if (string.IsNullOrEmpty(pushHubUrl) && ODBuild.IsDebug())
				{
					return "https://push-namespace.example:443/";
				}
				else return pushHubUrl;
			}
		}

		public static string PushHubKey
		{
			get
			{
				string pushHubKey = PersistentProperties.PushHubKey;
				if (string.IsNullOrEmpty(pushHubKey) && ODBuild.IsDebug())
				{
					return "YOUR_PUSH_HUB_KEY";
				}
				else return pushHubKey;
			}
		}

		public static string PushHubName
		{
			get
			{
				string pushHubName = PersistentProperties.PushHubName;
				if (string.IsNullOrEmpty(pushHubName) && ODBuild.IsDebug())
				{
					return "TestPush";
				}
				else return pushHubName;
			}
		}

		public static string ConnectionString 
		{ 
			get 
			{ 
				// The connection string has no fallback.
				return PersistentProperties.PushHubConnectionString;
			} 
		}
	}
}
