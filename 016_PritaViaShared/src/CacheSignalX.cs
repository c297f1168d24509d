/*
 * Base for caches of rows keyed by a long primary key. Init fills the cache from a full
 * MobileCacheResultX and marks every row as changed. Each Sync then applies one SignalX of this
 * cache's _signalType: it writes the rows sent as tags and drops rows the server no longer lists.
 * After either call, RefreshListModifiedPKs rebuilds ListModifiedPKs from LastCacheChange. All of
 * this shared state is guarded by _lockDictValues.
 */
using RenneRen;
using PritaVia.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PritaVia.Shared
{
	public abstract class CacheSignalX<TCacheObject> : Cache<long, TCacheObject> where TCacheObject : XamModel,new()
	{
		private CacheChange _lastCacheChange = new CacheChange();
		private Random _rand = new Random();
		/// <summary>
		/// Rebuilt by RefreshListModifiedPKs; ListModifiedPKs hands out this same list object, not
		/// a copy.
		/// </summary>
		private List<long> _listPKsModified=new List<long>();

		/// <summary> When the signal from the server is recieved it will have this signal type on it .</summary>
		protected abstract SignalType _signalType { get; }

		/// <summary> Returns the primary key of the object of the current cache. Should be of the format _typeNameTablNames.TypeNameTableColumn </summary>
		protected abstract long GetPrimaryKey(TCacheObject xamModel);

		public CacheChange LastCacheChange
		{
			get
			{
				lock (_lockDictValues)
				{
					return GenericExtensions.GetDeepCopy(_lastCacheChange);
				}
			}
		}

		public List<long> ListModifiedPKs
		{
			get
			{
				lock (_lockDictValues)
				{
					return _listPKsModified;
				}
			}
		}

		/// <summary>Returns a tuple with the signal type and the time refreshed up to and including.</summary>
		public Tuple<SignalType,DateTime> GetSignalTuple()
		{
			return new Tuple<SignalType, DateTime>(_signalType, LastCacheChange.LastRefreshServerTime);
		}

		public void Init(MobileCacheResultX cache)
		{
			// The result must hold a signal of this cache's type; otherwise signalFilter is null
			// and the next statement throws.
			SignalX signalFilter = cache.ListSignalXs.FirstOrDefault(x=>x.SignalType==_signalType);
			lock (_lockDictValues)
			{
				_lastCacheChange = new CacheChange
				{
					LastRefreshServerTime = signalFilter.TimeRefreshed,
					IsFullCacheRefresh = true
				};
			}
			FillCache(signalFilter.ListTags.Cast<TCacheObject>().Select(x => new Tuple<long, TCacheObject>(GetPrimaryKey(x), x)).ToList());
			RefreshListModifiedPKs();
		}

		public bool Sync(SignalX signalX)
		{
			try
			{
				lock (_lockDictValues)
				{
					CacheChange cacheChangeLocal = new CacheChange
					{
						LastRefreshServerTime = signalX.TimeRefreshed,
						IsFullCacheRefresh = false
					};

					List<long> listRemotePKs = signalX.ListPrimaryKeys;
					// Example: the cache holds 1,2,3 and the signal lists 2,3,4 with tags for 3
					// and 4. Then 1 is removed, 3 and 4 are written, and ListChangesPKs becomes
					// [3,4].
					cacheChangeLocal.ListRemovedPKs = _dictValues.Keys.ToList().FindAll(x => !listRemotePKs.Contains(x));
					foreach (long pkToRemove in cacheChangeLocal.ListRemovedPKs)
					{
						_dictValues.Remove(pkToRemove);
					}

					List<TCacheObject> listNewObjects = signalX.ListTags.Cast<TCacheObject>().ToList();
					foreach (TCacheObject tagNew in listNewObjects)
					{
						long pkNew = GetPrimaryKey(tagNew);
						cacheChangeLocal.ListChangesPKs.Add(pkNew);
						_dictValues[pkNew] = tagNew;
					}

					List<long> listLocalKeys = _dictValues.Keys.ToList();
					// Every listed PK must now be cached. If one was neither cached nor sent as a
					// tag, Sync returns false and keeps the old _lastCacheChange, though the
					// removals and writes above stay applied.
					if (listRemotePKs.Any(x => !listLocalKeys.Exists(y => x == y)))
					{
						return false;
					}

					_lastCacheChange = cacheChangeLocal;
					
					return true;
				}
			}
			finally
			{
				// Runs on both return paths.
				RefreshListModifiedPKs();
			}
			
		}

		public TCacheObject GetRandomItem()
		{
			List<TCacheObject> listAll = GetAll();
			// On an empty cache Next(0, 0) returns 0 and the indexing throws.
			return listAll[_rand.Next(0, listAll.Count)];
		}

		private void RefreshListModifiedPKs()
		{
			CacheChange cacheChange = LastCacheChange;
			lock (_lockDictValues)
			{
				if (cacheChange.IsFullCacheRefresh)
				{
					//Everything is considered modified
					_listPKsModified = _dictValues.Keys.ToList();
				}
				else
				{
					//Only the remote changes are considered modified.
					List<long> listPKs = cacheChange.ListChangesPKs;
					// Removed PKs are appended, so changes [3,4] and removals [1] give [3,4,1].
					listPKs.AddRange(cacheChange.ListRemovedPKs);
					_listPKsModified= listPKs;
				}
			}
		
		}

		/// <summary>
		/// Clears LastCacheChange even though _lastRefreshTime.
		/// </summary>
		public void ClearCacheChanges()
		{
			lock (_lockDictValues)
			{
				// Keeps the refresh time for GetSignalTuple but empties both PK lists, so
				// ListModifiedPKs ends up empty.
				_lastCacheChange=new CacheChange
				{
					LastRefreshServerTime=_lastCacheChange.LastRefreshServerTime,
					IsFullCacheRefresh=false,
					ListChangesPKs=new List<long>(),
					ListRemovedPKs=new List<long>()
				};
			}
			RefreshListModifiedPKs();
		}
	}

	
}
