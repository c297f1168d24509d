using System;
using System.Collections.Generic;

namespace PritaVia.Shared
{
	//Keeps track of what has changed in the cache since last signal was retrieved.
	public class CacheChange
	{
		#region Properties
		//Indicates these changes should be ignored and treated as a brand new cache.
		public bool IsFullCacheRefresh { get; set; }
		//List of primary keys that were removed.
		public List<long> ListRemovedPKs { get; set; } = new List<long>();
		//List of primary keys that were added or changed.
		public List<long> ListChangesPKs { get; set; } = new List<long>();
		//Timestamp that reflects when the last time a signal was received, updated then.
		public DateTime LastRefreshServerTime { get; set; } = DateTime.MinValue;
		#endregion
	}
}
