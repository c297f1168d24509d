using System;
using System.Collections.Generic;

namespace PritaVia.Shared
{
    ///<summary>When server sends us a signal about changes that must be updated to our cache, we will create one of these that describes the net changes.
    ///Then we will sign a property so that all views that use the specific cache will act accordingly.</summary>
    public class CacheChange
    {
        ///<summary>The update has been refreshed past this time.</summary>
        public DateTime LastRefreshServerTime { get; set; } = DateTime.MinValue;
        ///<summary>When true,a full update is required for the cache.  In this case, ListRemovedPKs and ListChangedPKs may be empty</summary>
        public bool IsFullCacheRefresh { get; set; }
        ///<summary>Do not modify these lists once they have been initialized</summary>
        public List<long> ListRemovedPKs { get; set; } = new List<long>();
        ///<summary>Do not modify these lists once they have been initialized</summary>
        public List<long> ListChangesPKs { get; set; } = new List<long>();
    }
}
