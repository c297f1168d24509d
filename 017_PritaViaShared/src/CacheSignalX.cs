using System;
using System.Collections.Generic;
using System.Linq;
using RenneRen;
using WeldaNex.WebTypes;
using WeldaNex.WebTypes.Shared.Xam.MobileEnums;
using WeldaNex.WebTypes.Shared.Xam;
using PritaVia.Base;

namespace PritaVia.Shared
{
	/// <summary>
	/// Keyed cache that mirrors a server table through signals; _lockDictValues guards the
	/// dictionary and change state.
	/// </summary>
	public abstract class CacheSignalX<TCacheObject> : Cache<long,TCacheObject> where TCacheObject : XamModel,new()
	{
		protected abstract SignalType _signalType { get; }

		protected abstract long GetPrimaryKey(TCacheObject xamModel);

		///<summary>Updated when ever the last refresh occurs.</summary>
		private CacheChange _lastCacheChange=new CacheChange();
		private Random _rand=new Random();

		///<summary>Thread safe deep copy of the last cache change.</summary>
		public CacheChange LastCacheChange
		{
			get
			{
				lock(_lockDictValues) {
					return _lastCacheChange.GetDeepCopy();
				}
			}
		}

		private List<long> _listPKsModified=new List<long>();

		///<summary>Should only be a list of PKs no other information required at this point.</summary>
		public List<long> ListModifiedPKs
		{
			get
			{
				lock(_lockDictValues) {
					// Hands out the shared list itself rather than a copy.
					return _listPKsModified;
				}
			}
		}

		public Tuple<SignalType,DateTime> GetSignalTuple()
		{
			// The server time of the last accepted change tells the server where to resume the
			// next signal check.
			return new Tuple<SignalType, DateTime>(_signalType,LastCacheChange.LastRefreshServerTime);
		}

		public void Init(MobileCacheResultX cache)
		{
			// Expects a signal of this type in the result; if none is present, the next line
			// throws.
			SignalX signalX=cache.ListSignalXs.FirstOrDefault(x=>x.SignalType==_signalType);
			lock(_lockDictValues) {
				_lastCacheChange=new CacheChange() {
					LastRefreshServerTime=signalX.TimeRefreshed,
					IsFullCacheRefresh=true,
				};
			}
			base.FillCache(signalX.ListTags.Cast<TCacheObject>().Select(x=>new Tuple<long,TCacheObject>(GetPrimaryKey(x),x)).ToList());
			RefreshListModifiedPKs();
		}

		///<summary>Should be called within a signal loop if the cache is mirroring what is happening on the server.</summary>
		public bool Sync(SignalX signalX)
		{
			try
			{
				lock(_lockDictValues) {
					CacheChange cacheChange=new CacheChange() {
						LastRefreshServerTime=signalX.TimeRefreshed,
						IsFullCacheRefresh=false,
					};
					List<long> listRemotePKs=signalX.ListPrimaryKeys;
					// Any local key missing from the server's key list was deleted remotely.
					// Example: local {1,2,3}, remote {1,3} gives removed {2}.
					cacheChange.ListRemovedPKs=_dictValues.Keys.ToList().FindAll(x=>!listRemotePKs.Contains(x));
					foreach(long pkRemoved in cacheChange.ListRemovedPKs)
					{
						_dictValues.Remove(pkRemoved);				
					}
					foreach(TCacheObject signalObj in signalX.ListTags.Cast<TCacheObject>().ToList())
					{
						long pk=GetPrimaryKey(signalObj);
						cacheChange.ListChangesPKs.Add(pk);
						_dictValues[pk]=signalObj;
					}
					// After the removals and upserts, every remote key must be present locally.
					List<long> listLocalKeys=_dictValues.Keys.ToList();
					//if any remote PKs were not updated that means a signalling PROBLEM has happend.  Return unsuccessful so that another signal loop can be attempted.
					if(listRemotePKs.Any(x=>!listLocalKeys.Exists(y=>x==y)))
					{
						// The last change is not recorded, so the next loop retries from the
						// previous server time.
						return false;
					}
					_lastCacheChange=cacheChange;
					return true;
				}
			}
			finally
			{
				// Runs on success, failure or exception, so the modified list always follows the
				// last accepted change.
				RefreshListModifiedPKs();
			}
		}

		public TCacheObject GetRandomItem()
		{
			var listItems=base.GetAll();
			// Throws when the cache is empty, since Next(0,0) returns 0 and index 0 is out of
			// range.
			return listItems[_rand.Next(0,listItems.Count)];
		}

		private void RefreshListModifiedPKs()
		{
			// The deep copy is taken before locking, so the lists combined below do not alias the
			// stored change.
			CacheChange cacheChange=LastCacheChange;
			lock(_lockDictValues) {
				if(cacheChange.IsFullCacheRefresh) {
					_listPKsModified=_dictValues.Keys.ToList();
					return;
				}
				List<long> listDeletedAndChanged=cacheChange.ListChangesPKs;
				listDeletedAndChanged.AddRange(cacheChange.ListRemovedPKs);
				_listPKsModified=listDeletedAndChanged;
				return;
			}
		}

		/// <summary>
		/// Keeps the server time but empties the change lists, so the next loop still resumes from
		/// where it left off.
		/// </summary>
		public void ClearCacheChanges()
		{
			lock(_lockDictValues) {
				_lastCacheChange=new CacheChange() {
					LastRefreshServerTime=_lastCacheChange.LastRefreshServerTime,
					IsFullCacheRefresh=false,
					ListChangesPKs=new List<long>(),
					ListRemovedPKs=new List<long>(),
				};
			}
			RefreshListModifiedPKs();
		}
	}
}
