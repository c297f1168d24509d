using System;
using System.Collections.Generic;

namespace PritaVia.Shared
{
    /// <summary>
    /// Describes the result of the last Init or Sync on a CacheSignalX, used to tell consumers
    /// which keys to re-read.
    /// </summary>
    public class CacheChange
    {
        /// <summary>
        /// PK's of items that were removed from the cache.
        /// </summary>
        public List<long> ListRemovedPKs { get; set; } = new List<long>();
        /// <summary>
        /// PK's of items in the cache that were new or modified.
        /// </summary>
        public List<long> ListChangesPKs { get; set; } = new List<long>();
        /// <summary>
        /// Server time of the signal that produced this change; MinValue until the cache has been
        /// filled.
        /// </summary>
        public DateTime LastRefreshServerTime { get; set; } = DateTime.MinValue;
        /// <summary>
        /// True if this cache change represents a full cache refresh from the server.
        /// False to indicate that records with the ListRemovedPKs and ListChangesPKs should only be altered.
        /// </summary>
        public bool IsFullCacheRefresh { get; set; } = false;
    }
}
