using System;
using System.Collections.Generic;
using PritaVia.Base;
using System.Linq;
using RenneRen;

namespace PritaVia.Shared
{
    /// <summary>
    /// This class does not natively support concurrency. As a result, IWebService.GetMobileCacheAsync() calls must be executed serially.
    /// </summary>
    public abstract class CacheSignalX<TCacheObject> : Cache<long, TCacheObject> where TCacheObject : XamModel, new()
    {
        /// <summary>
        /// Replaced as a whole on Init, a successful Sync and ClearCacheChanges, always under
        /// _lockDictValues.
        /// </summary>
        private CacheChange _lastCacheChange = new CacheChange();
        private Random _rand = new Random();

        /// <summary>
        /// List of PKs in the cache primary key type.
        /// </summary>
        public List<long> ListModifiedPKs
        {
            get
            {
                // Returns the live list, not a copy, so callers see it replaced on the next
                // refresh but must not modify it.
                lock (_lockDictValues)
                    return _listPKsModified;
            }
        }

        public CacheChange LastCacheChange
        {
            get
            {
                // A deep copy is handed out so callers cannot alter the stored change, and so
                // RefreshListModifiedPKs can append to its lists safely.
                lock (_lockDictValues)
                    return _lastCacheChange.GetDeepCopy();
            }
        }
        /// <summary>
        /// Identifier of the cache's dictionary object.
        /// </summary>
        protected abstract SignalType _signalType { get; }

        private List<long> _listPKsModified = new List<long>();

        /// <summary>
        /// Must return the same key the server sends in SignalX.ListPrimaryKeys, or Sync will treat
        /// every item as removed.
        /// </summary>
        protected abstract long GetPrimaryKey(TCacheObject xamModel);

        /// <summary>
        /// Returns a Tuple with the cache's associated SignalType and what it thinks is the most recent refresh time.
        /// </summary>
        public Tuple<SignalType, DateTime> GetSignalTuple()
        {
            return new Tuple<SignalType, DateTime>(_signalType, LastCacheChange.LastRefreshServerTime);
        }

        public void Init(MobileCacheResultX cache)
        {
            SignalX cacheSignal;

            // Throws a NullReferenceException below if the result holds no signal for this cache's
            // type.
            cacheSignal = cache.ListSignalXs.FirstOrDefault(x => x.SignalType == _signalType);

            lock (_lockDictValues)
                _lastCacheChange = new CacheChange() { LastRefreshServerTime = cacheSignal.TimeRefreshed, IsFullCacheRefresh = true };

            FillCache(cacheSignal.ListTags.Cast<TCacheObject>().Select(x => new Tuple<long, TCacheObject>(GetPrimaryKey(x), x)).ToList());
            RefreshListModifiedPKs();
        }

        /// <summary>
        /// Updates the cache based off of the given signal and sets LastCacheChange to the changes made.
        /// Returns false if syncing this cache requires a full cache refresh from the server.
        /// </summary>
        public bool Sync(SignalX signalX)
        {
            CacheChange cacheChange;
            List<TCacheObject> listUpdatedXamObjects;
            long primaryKey;
            bool didSucceed;

            try
            {
                lock (_lockDictValues)
                {
                    cacheChange = new CacheChange() { LastRefreshServerTime = signalX.TimeRefreshed, IsFullCacheRefresh = false };
                    List<long> listRemotePKs;

                    listRemotePKs = signalX.ListPrimaryKeys;

                    // Any local key missing from the server's key list was deleted remotely. An
                    // empty remote list removes every local item.
                    cacheChange.ListRemovedPKs = _dictValues.Keys.ToList().FindAll(x => !listRemotePKs.Contains(x));

                    foreach (var removedPK in cacheChange.ListRemovedPKs)
                        _dictValues.Remove(removedPK);

                    listUpdatedXamObjects = signalX.ListTags.Cast<TCacheObject>().ToList();

                    foreach (TCacheObject xamObject in listUpdatedXamObjects)
                    {
                        primaryKey = GetPrimaryKey(xamObject);

                        // Every tag counts as changed even if its content matches the cached copy.
                        cacheChange.ListChangesPKs.Add(primaryKey);

                        _dictValues[primaryKey] = xamObject; /* Equivalent to add or update */
                    }

                    List<long> listLocalKeys;

                    listLocalKeys = _dictValues.Keys.ToList();

                    // ListTags may carry only changed rows; a remote key that is still absent
                    // locally means a row was never delivered, so the caller must reload the whole
                    // cache. Removals and updates above stay applied, but _lastCacheChange keeps
                    // its previous value.
                    if (listRemotePKs.Any(x => !listLocalKeys.Exists(y => x == y)))
                    {
                        /* There are remote objects that don't exist locally, so we need a full cache refresh. */
                        didSucceed = false;
                    }
                    else
                    {
                        _lastCacheChange = cacheChange;
                        didSucceed = true;
                    }
                }
            }
            finally
            {
                // Runs in finally so the modified list matches _lastCacheChange even when the sync
                // throws.
                RefreshListModifiedPKs();
            }

            return didSucceed;
        }

        public TCacheObject GetRandomItem()
        {
            List<TCacheObject> listObjects;

            listObjects = GetAll();

            // Throws ArgumentOutOfRangeException when the cache is empty, since Next(0, 0) returns
            // 0.
            return listObjects[_rand.Next(0, listObjects.Count)];
        }

        /* Refreshes _listPKsModified. */
        private void RefreshListModifiedPKs()
        {
            // Read before taking the lock; LastCacheChange takes the same lock itself.
            CacheChange cacheChange = LastCacheChange;

            lock (_lockDictValues)
            {
                if (cacheChange.IsFullCacheRefresh)
                {
                    _listPKsModified = _dictValues.Keys.ToList();
                    return;
                }

                /* Populate _listPKsModified with the changed and removed PKs of the last cache change. */
                List<long> listCombined = cacheChange.ListChangesPKs;
                listCombined.AddRange(cacheChange.ListRemovedPKs);

                _listPKsModified = listCombined;
            }
        }

        public void ClearCacheChanges()
        {
            lock (_lockDictValues)
            {
                // Keeps the refresh time so the next signal request still asks only for changes
                // since then, while emptying the modified list.
                _lastCacheChange = new CacheChange()
                {
                    LastRefreshServerTime = _lastCacheChange.LastRefreshServerTime,
                    IsFullCacheRefresh = false,
                    ListChangesPKs = new List<long>(),
                    ListRemovedPKs = new List<long>()
                };
            }

            RefreshListModifiedPKs();
        }
    }
}
