/*
 * Pools reusable objects. GenericObjectCache stores released objects keyed by their hash code and
 * returns the most recently added first. It calls OnReleaseToCache when an object is added and
 * OnRestoreFromCache when one is fetched. GenericObjectCachePool keeps one such cache per key and
 * creates each cache on the first Add. Fetching from an empty cache or an unknown key returns
 * default(T), so callers must check the result and create a new object themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Phoenix 
{ 
    public class CachableTraits<T> where T : ICachable
    {
        public static void OnReleaseToCache(T o)
        {
            o.OnReleaseToCache();
        }

        public static void OnRestoreFromCache(T o)
        {
            o.OnRestoreFromCache();
        }
    }

    public class GenericObjectCache<T> where T : ICachable
    {
        /// <summary>
        /// This is null for reference types, and Fetch returns it when there is nothing to hand
        /// out.
        /// </summary>
        internal static readonly T empty = default(T);
        private string _name;
        private Dictionary<int, T> _cache = new Dictionary<int, T>();
        /// <summary>
        /// The key list records the order in which objects were added, which the dictionary does
        /// not keep. Fetch uses it to take the latest object.
        /// </summary>
        private List<int> _cacheKeys = new List<int>();

        /// <summary>
        /// This field is static, so it is shared by every cache of the same T.
        /// </summary>
        public static Action<T> destroyFunc;

        public GenericObjectCache(string name, bool dontDestroyOnLoad = true)
        {
            _name = name;
        }

        public string name
        {
            get 
            { 
                return _name; 
            }
        }

        public T Fetch()
        {
            if(_cache.Count == 0)
            {
                return empty;
            }

            // For example, after Add(A) and then Add(B), Fetch returns B and leaves A.
            int key = _cacheKeys[_cacheKeys.Count - 1];
            T o = _cache[key];

            _cache.Remove(key);
            _cacheKeys.RemoveAt(_cacheKeys.Count - 1);
            o.OnRestoreFromCache();
            return o;
        }

        public void Add(T obj)
        {
            if (obj == null)
            {
                return;
            }

            // The release hook runs even if the object is already stored. Any object whose hash
            // code matches an existing entry is not stored a second time.
            obj.OnReleaseToCache();
            int key = obj.GetHashCode();
            T t;
            if(!_cache.TryGetValue(key, out t))
            {
                _cache.Add(key, obj);
                _cacheKeys.Add(key);
            }
        }

        public void Clear()
        {
            // Every cached object is passed to destroyFunc before the cache is emptied; if
            // destroyFunc is unset, the objects are just dropped.
            if(destroyFunc != null)
            {
                foreach(var kv in _cache)
                {
                    destroyFunc(kv.Value);
                }
            }
            _cache.Clear();
            _cacheKeys.Clear();
        }
    }

    public class GenericObjectCachePool<K, T> where T : ICachable
    {
        private string _poolName;

        private Dictionary<K, GenericObjectCache<T>> _cachePool = new Dictionary<K, GenericObjectCache<T>>();

        public GenericObjectCachePool(string poolName = null)
        {
            _poolName = poolName;
            if(string.IsNullOrEmpty(_poolName))
            {
                // typeof(T) is written out with its namespace, so a type Foo in namespace Bar
                // gives the name "_Bar.FooCache".
                _poolName = "_" + typeof(T) + "Cache";
            }
        }

        public T Fetch(K key)
        {
            GenericObjectCache<T> cache;
            if (_cachePool.TryGetValue(key, out cache))
            {
                return cache.Fetch();
            }
            else
            {
                return GenericObjectCache<T>.empty;
            }
        }

        public void Add(K key, T o)
        {
            GenericObjectCache<T> cache;
            if(!_cachePool.TryGetValue(key, out cache))
            {
                // Each key's cache is named after the key, and the cache is created on the first
                // Add for that key.
                cache = new GenericObjectCache<T>(key + "_Cache", false);
                _cachePool.Add(key, cache);
            }
            cache.Add(o);
        }

        public void Clear()
        {
            // Each cache is cleared first so that destroyFunc runs on its objects before the pool
            // forgets them.
            foreach (var kv in _cachePool)
            {
                kv.Value.Clear();
            }
            _cachePool.Clear();
        }

        public void Clear(K key)
        {
            GenericObjectCache<T> cache;
            if (_cachePool.TryGetValue(key, out cache))
            {
                // Removing the cache means a later Add for this key creates a new one.
                cache.Clear();
                _cachePool.Remove(key);
            }
        }
    }
}
