/*
 * Keeps image bytes together with an extra information object per key. It uses a
 * ConcurrentDictionary, so it needs no explicit locks. Every getter returns null or default on a
 * missing key.
 */
using System;
using System.Collections.Concurrent;
using System.IO;

namespace PritaVia.Base
{
    public class ImageCache<TPrimaryKey,TInfoObject>
    {
        private ConcurrentDictionary<TPrimaryKey, Tuple<byte[], TInfoObject>> _dictCache = new ConcurrentDictionary<TPrimaryKey, Tuple<byte[], TInfoObject>>();

        public void StoreImage(TPrimaryKey primaryKey, byte[] imageBytes, TInfoObject extraInformation)
        {
            // Input that IsNullOrEmpty reports is ignored, and any existing entry for the key
            // stays untouched.
            if (imageBytes.IsNullOrEmpty())
                return;

            Tuple<byte[], TInfoObject> newImage = Tuple.Create(imageBytes, extraInformation);
            // The update delegate ignores the old value, so the last store for a key wins.
            _dictCache.AddOrUpdate(primaryKey, newImage, (pk, oldValue) => newImage);
        }

        public Tuple<MemoryStream, TInfoObject> GetImageAndInformation(TPrimaryKey primaryKey)
        {
            if (!_dictCache.TryGetValue(primaryKey, out Tuple<byte[], TInfoObject> tuple))
                return null;
            // MemoryStream(byte[]) wraps the stored array without copying it. Each call gets its
            // own stream with its own position.
            MemoryStream ms = new MemoryStream(tuple.Item1);
            return Tuple.Create(ms, tuple.Item2);
        }

        public MemoryStream GetImage(TPrimaryKey primaryKey)
        {
            if (!_dictCache.TryGetValue(primaryKey, out Tuple<byte[], TInfoObject> tuple))
                return null;
            return new MemoryStream(tuple.Item1); 
        }

        public byte[] GetImageBytes(TPrimaryKey primaryKey)
        {
            if (!_dictCache.TryGetValue(primaryKey, out Tuple<byte[], TInfoObject> tuple))
                return null;
            // Returns the stored array itself, so changes to it alter the cached image.
            return tuple.Item1;
        }

        public TInfoObject GetInformation(TPrimaryKey primaryKey)
        {
            if (!_dictCache.TryGetValue(primaryKey, out Tuple<byte[], TInfoObject> tuple))
                return default(TInfoObject);
            return tuple.Item2;
        }
    }
}
