using System;
using System.Collections.Generic;
using System.Linq;

using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
	/// <summary>
	/// Base for caches kept in step with server signals, keyed by each model's long primary key.
	/// </summary>
	public abstract class CacheSignalX<TCacheObject> : Cache<long, TCacheObject> where TCacheObject : XamModel, new()
	{
		#region Fields - Private
		//Retains info about the last set of changes received.
		private CacheChange _lastCacheChange = new CacheChange();
		//A single random generator that will be used by the caches.
		Random _rand = new Random();
		//Recalculated every time a signal refresh is processed.
		private List<long> _listPKsModified = new List<long>();
		#endregion

		#region Constructors - Protected
		protected CacheSignalX() : base() { }
		#endregion

		#region Properties - Protected
		//Each inherited cache should set this to be the type they manage.  Is used when sending the list of the caches for a signal refresh.
		protected abstract SignalType _signalType { get; }
		#endregion

		#region Properties - Public
		//Returns a copy of the private CacheChange object to prevent modification externally.
		public CacheChange LastCacheChange
		{
			get
			{
				lock (_lockDictValues)
				{
					// A deep copy is returned, so callers can change its lists without touching
					// the stored state.
					return _lastCacheChange.GetDeepCopy<CacheChange>();
				}
			}
		}
		// Helper to get list of primary keys affected by the latest signals.
		public List<long> ListModifiedPKs
		{
			get
			{
				lock (_lockDictValues)
				{
					// The list itself is returned, not a copy, so callers share the instance that
					// the next refresh replaces.
					return _listPKsModified;
				}
			}
		}
		#endregion

		#region Methods - Protected
		// Implemented by derived classes to pick out the primary key for a given XamModel. 
		protected abstract long GetPrimaryKey(TCacheObject xamModel);
		#endregion

		#region Methods - Public
		/// <summary>
		/// Pairs this cache's signal type with the last server refresh time, for a signal refresh
		/// request.
		/// </summary>
		public Tuple<SignalType, DateTime> GetSignalTuple()
		{
			return new Tuple<SignalType, DateTime>(_signalType, LastCacheChange.LastRefreshServerTime);
		}

		//Fills the cache from the signal in the cache result that matches this cache's signal type.
		public void Init(MobileCacheResultX cache)
		{
			// Throws if the result holds no signal of this type, because xSignal is then null.
			SignalX xSignal = cache.ListSignalXs.FirstOrDefault(x => x.SignalType == _signalType);
			lock (_lockDictValues)
			{
				//Since this is defining the initial state of the cache all future signals will be syncing against this.
				_lastCacheChange = new CacheChange()
				{
					LastRefreshServerTime = xSignal.TimeRefreshed
					,IsFullCacheRefresh = true
				};
			}
			// Filled after the change record is set, so RefreshListModifiedPKs sees a full refresh
			// and lists every key.
			FillCache(xSignal.ListTags.Cast<TCacheObject>().Select(x => new Tuple<long, TCacheObject>(GetPrimaryKey(x), x)).ToList());
			RefreshListModifiedPKs();
		}

		// Applies the signal to the cache. Returns false when a primary key that exists on the server is missing locally afterwards.
		public bool Sync(SignalX signalX)
		{
			try
			{
				lock (_lockDictValues)
				{
					CacheChange cacheChangeTemp = new CacheChange()
					{
						LastRefreshServerTime = signalX.TimeRefreshed
						, IsFullCacheRefresh = false //Partial refresh.
					};
					//All primary keys that currently exist on the server.
					List<long> listRemotePKs = signalX.ListPrimaryKeys;
					//Figure out which objects have been deleted based on lists of PKs.
					cacheChangeTemp.ListRemovedPKs = _dictValues.Keys.ToList().FindAll(x => !listRemotePKs.Contains(x));
					//Remove removed objects.
					foreach (long key in cacheChangeTemp.ListRemovedPKs)
					{
						_dictValues.Remove(key);
					}
					//Add or update the models sent from the server and maintain the list of PKs changed in the cache change object.
					foreach (TCacheObject model in signalX.ListTags.Cast<TCacheObject>().ToList())
					{
						long lPrimaryKey = GetPrimaryKey(model);
						// Duplicate models in the signal add the same key twice here; the last
						// model wins in the dictionary.
						cacheChangeTemp.ListChangesPKs.Add(lPrimaryKey);
						_dictValues[lPrimaryKey] = model;
					}
					//Sync is the final step, which means this is the time to detect whether there are out of sync clients.
					List<long> listLocalKeys = _dictValues.Keys.ToList();
					// When a server key is still missing locally, false is returned and the
					// previous change record and refresh time stay, so the next signal asks again
					// from the older time.
					if (listRemotePKs.Any(x => !listLocalKeys.Exists(y => x == y)))
					{//One of the keys returned from the server didn't exist locally.
						return false;
					}
					_lastCacheChange = cacheChangeTemp;
					return true;
				}
			}
			finally
			{
				// Runs on every exit, including the out-of-sync return, so the modified list
				// tracks the last recorded change.
				RefreshListModifiedPKs();
			}
		}

		public TCacheObject GetRandomItem()
		{
			List<TCacheObject> listAll = GetAll();
			// Throws when the cache is empty, since Next(0, 0) returns 0 and index 0 is out of
			// range.
			return listAll[_rand.Next(0, listAll.Count)];
		}
		#endregion

		#region Functions - Private
		private void RefreshListModifiedPKs()
		{
			// Takes a deep copy, so the AddRange below does not change the stored change lists.
			CacheChange cacheChangeLocal = LastCacheChange;
			lock (_lockDictValues)
			{
				if (cacheChangeLocal.IsFullCacheRefresh)
				{
					_listPKsModified = _dictValues.Keys.ToList();
				}
				else
				{
					List<long> listUnion = cacheChangeLocal.ListChangesPKs;
					// Removed keys follow the changed keys. Example: changes {3,5}, removed {7}
					// gives {3,5,7}.
					listUnion.AddRange(cacheChangeLocal.ListRemovedPKs);
					_listPKsModified = listUnion;
				}
			}
		}

		//Clears the changes between signals, but not the data in the cache.
		public void ClearCacheChanges()
		{
			lock (_lockDictValues)
			{ //Don't want to clear out the date/time, just the things that have changed.  If this is modified elsewhere the signals will break.
				// Only the change lists reset; keeping the refresh time lets the next signal sync
				// from the same point.
				_lastCacheChange = new CacheChange()
				{
					LastRefreshServerTime = _lastCacheChange.LastRefreshServerTime
					,IsFullCacheRefresh = false
					,ListChangesPKs = new List<long>()
					,ListRemovedPKs = new List<long>()
				};
			}
			RefreshListModifiedPKs();
		}
		#endregion
	}
}
