/*
 * Keeps a long-keyed cache of one model type in step with server signals and records what the last
 * sync changed. Init loads a full snapshot and marks the change as a full refresh. Sync applies an
 * incremental signal: it drops keys the server no longer lists and upserts the items that were
 * sent. Both paths end by rebuilding the modified-key list from the current change record, which
 * callers read through ListModifiedPKs, and ClearCacheChanges empties that list. The base cache's
 * _lockDictValues guards the dictionary and the change record.
 */
using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PritaVia.Shared
{
    ///<summary>Each inheriting class must be a singleton</summary>
    public abstract class CacheSignalX<TCacheObject> : Cache<long, TCacheObject>
        where TCacheObject : XamModel, new()
    {
        private CacheChange _lastCacheChange = new CacheChange();
        private Random _rand = new Random();
        private List<long> _listPKsModified = new List<long>();
        ///<summary>Must be immutable.  The value of this property must not change for the lifetime of the inheriting class's object.</summary>
        protected abstract SignalType _signalType { get; }
        protected abstract long GetPrimaryKey(TCacheObject xamModel);
        public CacheChange LastCacheChange { get { lock (_lockDictValues) { return _lastCacheChange.GetDeepCopy(); } } }
        public List<long> ListModifiedPKs { get { lock (_lockDictValues) { return _listPKsModified; } } }

        public Tuple<SignalType, DateTime> GetSignalTuple() => new Tuple<SignalType, DateTime>(_signalType, LastCacheChange.LastRefreshServerTime);

        public void Init(MobileCacheResultX cache)
        {
            // The cache result must hold a SignalX for this cache's signal type, because its
            // TimeRefreshed and ListTags are read next.
            SignalX signalX = cache.ListSignalXs.FirstOrDefault(x => x.SignalType == _signalType);
            lock (_lockDictValues)
            {
                _lastCacheChange = new CacheChange()
                {
                    LastRefreshServerTime = signalX.TimeRefreshed,
                    IsFullCacheRefresh = true
                };
            }
            // Runs after the change record is marked as a full refresh, so the
            // RefreshListModifiedPKs call below lists every key just loaded.
            FillCache(signalX.ListTags.Cast<TCacheObject>().Select(x => new Tuple<long, TCacheObject>(GetPrimaryKey(x), x)).ToList());
            RefreshListModifiedPKs();
        }

        ///<summary>Returns true if we successfully synced a CTC.  False if we need to full sync instead because our CTC wasn't in date.</summary>
        public bool Sync(SignalX signalX)
        {
            try
            {
                lock (_lockDictValues)
                {
                    //Locked for the cache rebuild amongst all threads
                    CacheChange cacheChange = new CacheChange()
                    {
                        LastRefreshServerTime = signalX.TimeRefreshed
                    };
                    List<long> listRemotePKs = signalX.ListPrimaryKeys;
                    // Any cached key missing from the server's key list counts as removed: local
                    // {1,2,3} with remote {1,3} removes 2.
                    cacheChange.ListRemovedPKs = _dictValues.Keys.ToList().FindAll(x => !listRemotePKs.Contains(x));
                    foreach (long pkCur in cacheChange.ListRemovedPKs)
                    {
                        _dictValues.Remove(pkCur);
                    }
                    foreach (TCacheObject cacheObject in signalX.ListTags.Cast<TCacheObject>().ToList())
                    {
                        long pk = GetPrimaryKey(cacheObject);
                        cacheChange.ListChangesPKs.Add(pk);
                        _dictValues[pk] = cacheObject;
                    }
                    List<long> listLocalKeys = _dictValues.Keys.ToList();
                    // If a remote key is still absent after the upserts, the signal did not carry
                    // that item. The method returns false without recording the change, and the
                    // removals and upserts already applied stay in place.
                    if (listRemotePKs.Any(x => !listLocalKeys.Exists(y => x == y)))
                    {
                        //Cache is not in sync.  Needs to be full refreshed
                        return false;
                    }
                    _lastCacheChange = cacheChange;
                    return true;
                }
            }
            finally
            {
                // Runs on every exit, including the false return, so the modified-key list always
                // follows whichever change record is current.
                RefreshListModifiedPKs();
            }
        }

        public TCacheObject GetRandomItem()
        {
            List<TCacheObject> list = GetAll();
            // The upper bound of Random.Next is exclusive, so the index falls in 0..Count-1. An
            // empty cache gives index 0, and the indexing throws.
            return list[_rand.Next(0, list.Count)];
        }

        private void RefreshListModifiedPKs()
        {
            CacheChange ctc = LastCacheChange;
            lock (_lockDictValues)
            {
                if (ctc.IsFullCacheRefresh)
                {
                    _listPKsModified = _dictValues.Keys.ToList();
                }
                else
                {
                    List<long> list = ctc.ListChangesPKs;
                    // Changed keys come first and removed keys follow: changed {3,5} with removed
                    // {7} gives {3,5,7}.
                    list.AddRange(ctc.ListRemovedPKs);
                    _listPKsModified = list;
                }
            }
        }

        public void ClearCacheChanges()
        {
            lock (_lockDictValues)
            {
                // Keeps the refresh time, so the sync position is preserved, while the following
                // refresh produces an empty modified-key list.
                _lastCacheChange = new CacheChange() { LastRefreshServerTime = _lastCacheChange.LastRefreshServerTime, IsFullCacheRefresh = false, ListChangesPKs = new List<long>(), ListRemovedPKs = new List<long>() };
            }
            RefreshListModifiedPKs();
        }
    }
}
