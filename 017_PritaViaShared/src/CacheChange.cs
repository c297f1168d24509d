/*
 * Describes one cache refresh: whether it was a full fill, the removed and changed primary keys,
 * and the server refresh time, which stays DateTime.MinValue until set.
 */
using System;
using System.Collections.Generic;
using RenneRen;
using WeldaNex.WebTypes;
using WeldaNex.WebTypes.Shared.Xam.MobileEnums;
using WeldaNex.WebTypes.Shared.Xam;

namespace PritaVia.Shared
{
	public class CacheChange
	{
		public bool IsFullCacheRefresh { get; set; }
		public List<long> ListRemovedPKs { get; set; } = new List<long>();
		public List<long> ListChangesPKs { get; set; } = new List<long>();
		public DateTime LastRefreshServerTime { get; set; } = DateTime.MinValue;
	}
}
