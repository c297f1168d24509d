/*
 * Holds a thread-safe cache of objects keyed by an unmanaged primary key, for derived classes to
 * load. Subclasses fill it with FillCache or AddOrReplaceCacheItem, and callers read it through
 * GetAll, GetWhere and GetOneByPK. Every member takes _lockDictValues before touching the
 * dictionary. Stored objects are handed out through GetDeepCopy rather than directly.
 */
using System;
using System.Collections.Generic;

namespace PritaVia.Base
{
    public abstract class Cache<TPrimaryKey, TCacheObject> where TPrimaryKey: unmanaged where TCacheObject : class
    {
        #region local variables

        //This way we can access it via other Cache Classes

        protected Dictionary<TPrimaryKey, TCacheObject> _dictValues = new Dictionary<TPrimaryKey, TCacheObject>();
        /// <summary>
        /// Guards _dictValues; every member of this class locks it before reading or writing the
        /// dictionary.
        /// </summary>
        protected object _lockDictValues = new object();
        #endregion


     

        #region Setters

        //Removes all and sets it back to this parameter
        protected void FillCache(List<Tuple<TPrimaryKey, TCacheObject>> listKeysAndObjects)
        {
            lock (_lockDictValues)
            {
                // Clearing and refilling happen under one lock, so readers never see a half-loaded
                // cache. A null list throws in the foreach only after the clear, which leaves the
                // cache empty.
                _dictValues.Clear();
                foreach (Tuple<TPrimaryKey, TCacheObject> tup in listKeysAndObjects)
                {
                    // The indexer overwrites instead of throwing on duplicates, so the last pair
                    // wins. For example, (1,A),(1,B) leaves key 1 mapped to B.
                    _dictValues[tup.Item1] = tup.Item2;
                }
            }
        }


        protected void AddOrReplaceCacheItem(TPrimaryKey key, TCacheObject value)
        {
            lock (_lockDictValues)
            {
                // Adds the key if it is absent, or replaces the existing value.
                _dictValues[key] = value;
            }
        }

        public void ClearCache()
        {
            lock (_lockDictValues)
            {
                _dictValues.Clear();
            }
        }
        #endregion

        #region Getters


        public List<TCacheObject> GetAll()
        {
            List<TCacheObject> list = new List<TCacheObject>();
            lock (_lockDictValues)
            {
                foreach (KeyValuePair<TPrimaryKey, TCacheObject> entry in _dictValues)
                {

                    // Each value goes through GetDeepCopy before it is returned, while the lock is
                    // still held.
                    list.Add(entry.Value.GetDeepCopy<TCacheObject>());
                }
            }
            return list;
        }


        public List<TCacheObject> GetWhere(Predicate<TCacheObject> match)
        {
            // The predicate runs outside the lock, on the list GetAll already built. A null match
            // makes FindAll throw ArgumentNullException.
            List<TCacheObject> listAll = GetAll();
            return listAll.FindAll(match);
        }


        public TCacheObject GetOneByPK(TPrimaryKey primaryKey, bool doThrowOnFail = true, TCacheObject defaultObj = null)
        {
            lock (_lockDictValues)
            {
                if (!_dictValues.TryGetValue(primaryKey, out TCacheObject value))
                {
                    if (doThrowOnFail)
                    {
                        // A missing key throws ApplicationException by default. Passing
                        // doThrowOnFail false makes the method return defaultObj instead.
                        throw new ApplicationException("Cache: Could not find object in cache. Primary key: " + primaryKey.ToString() + ". CacheObjectType: " + typeof(TCacheObject).Name);
                    }
                    else
                    {
                        // defaultObj is returned exactly as passed, without going through
                        // GetDeepCopy.
                        return defaultObj;
                    }
                }
                else
                {
                    return value.GetDeepCopy<TCacheObject>();
                }
            }
        }

        #endregion
    }
}
