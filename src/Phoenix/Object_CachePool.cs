/*
 * Keeps inactive Unity objects for reuse instead of destroying and re-creating them. Single caches
 * store objects under a lazily created, inactive root GameObject, keyed by hash code, and hand
 * back the most recently added one first. Pool classes map a key to one such cache each and parent
 * every cache's root under a shared pool root. Add deactivates and reparents an object and
 * notifies it; Fetch reverses that. Clear destroys the stored objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Phoenix
{
    /// <summary>
    /// This is the typed variant: T must implement ICachable, so the restore and release callbacks
    /// are direct calls rather than messages.
    /// </summary>
    public class ObjectCache<T> where T : MonoBehaviour, ICachable
    {
        private GameObject _cacheRoot = null;
        private readonly bool _dontDestroyOnLoad;
        private readonly Dictionary<int, T> _cache = new Dictionary<int, T>();
        /// <summary>
        /// This list holds the dictionary's keys in insertion order. Fetch pops from its end, so
        /// objects come back last-in, first-out.
        /// </summary>
        private List<int> _cacheKeys = new List<int>();
        private string _name;

        public ObjectCache( string name, bool dontDestroyOnLoad = true )
        {
            _name = name;
            _dontDestroyOnLoad = dontDestroyOnLoad;
        }

        public GameObject root
        {
            get
            {
                // The root is created on first access and again after Clear(true) nulls it.
                // Because the root is inactive, cached children stay inactive even if re-enabled.
                if( !_cacheRoot )
                {
                    _cacheRoot = new GameObject("_" + _name + "Cache");
                    _cacheRoot.SetActive( false );
                    if( _dontDestroyOnLoad )
                    {
                        Object.DontDestroyOnLoad(_cacheRoot);
                    }
                }
                return _cacheRoot;
            }
        }

        public string name
        {
            get { return _name ; }
        }

        /// <summary>
        /// Returns null when empty. Otherwise it removes the newest entry from both the dictionary
        /// and the key list, so the two stay in step.
        /// </summary>
        public T Fetch()
        {
            if( _cache.Count == 0 )
            {
                return null ;
            }
            int key = _cacheKeys[_cacheKeys.Count-1];
            T o = _cache[key];
            _cache.Remove(key);
            _cacheKeys.RemoveAt(_cacheKeys.Count-1);
            o.gameObject.SetActive(true);
            // The object is activated and detached with its world position kept before
            // OnRestoreFromCache runs, so the callback sees a live, root-level object.
            o.transform.SetParent(null, true);
            
            o.OnRestoreFromCache();
            return o;
        }

        /// <summary>
        /// A null or destroyed object is ignored. The release callback runs while the object is
        /// still active, before it is hidden and parented under the root with worldPositionStays
        /// false.
        /// </summary>
        public void Add(T obj)
        {
            if (!obj)
            {
                return;
            }
            
            obj.OnReleaseToCache();
            obj.gameObject.SetActive(false);
            obj.transform.SetParent(root.transform, false);
            int code = obj.GetHashCode();
            T oldOne;
            if(!_cache.TryGetValue(code, out oldOne))
            {
                // A new hash code is recorded in both collections. Adding the same object twice
                // only reparents it again and stores no second entry.
                _cache.Add( code, obj );
                _cacheKeys.Add(code);
            }
            else if (oldOne != obj)
            {
                // A different object with the same hash code replaces the stored entry. The key
                // list is unchanged, so the count of entries stays the same.
                _cache[code] = obj;
            }
        }

        /// <summary>
        /// This destroys every cached object that still exists and empties both collections. With
        /// destroyRoot, the root is destroyed as well, and root will build a new one on next use.
        /// </summary>
        public void Clear(bool destroyRoot = false)
        {
            foreach( var o in _cache.Values )
            {
                if( o )
                {
                    Object.Destroy( o.gameObject );
                }
            }
            _cache.Clear();
            _cacheKeys.Clear();
            
            if( destroyRoot && _cacheRoot )
            {
                Object.Destroy(_cacheRoot);
                _cacheRoot = null;
            }
        }

    }

    /// <summary>
    /// One ObjectCache per key. Fetch for an unknown key returns null, and Add creates the key's
    /// cache on demand.
    /// </summary>
    public class ObjectCachePool<K,T> where T : MonoBehaviour, ICachable
    {
        private readonly Dictionary<K, ObjectCache<T>> _cachePool = new Dictionary<K, ObjectCache<T>>();
        private GameObject _cacheRoot = null;
        private bool _dontDestroyRootOnLoad = false;
        private string _poolName = null;

        public ObjectCachePool(bool dontDestroyRootOnLoad = true, string poolName = null)
        {
            _poolName = poolName;
            if (string.IsNullOrEmpty(_poolName))
            {
                // With no name given, the root is named from the type, e.g. "_CoinCache" for a
                // class Coin with no namespace.
                _poolName = "_" + typeof(T) + "Cache";
            }

            _dontDestroyRootOnLoad = dontDestroyRootOnLoad;
        }

        public GameObject root
        {
            get
            {
                if (!_cacheRoot)
                {
                    _cacheRoot = new GameObject(_poolName);
                    _cacheRoot.SetActive(false);
                    if (_dontDestroyRootOnLoad)
                    {
                        Object.DontDestroyOnLoad(_cacheRoot);
                    }
                }
                return _cacheRoot;
            }
        }

        public T Fetch(K key)
        {
            ObjectCache<T> cache;
            if (_cachePool.TryGetValue(key, out cache))
            {
                return cache.Fetch();
            }
            return null;
        }

        public void Add(K key, T o)
        {
            ObjectCache<T> cache;
            if (!_cachePool.TryGetValue(key, out cache))
            {
                // Sub-caches never call DontDestroyOnLoad themselves. They are parented under the
                // pool root, whose setting they follow.
                cache = new ObjectCache<T>(key + "_Cache", false);

                cache.root.transform.SetParent(root.transform, false);
                _cachePool.Add(key, cache);
            }
            cache.Add(o);
        }

        public void Clear()
        {
            foreach (var o in _cachePool.Values)
            {
                // Each sub-cache destroys its objects and its own root before the map is emptied.
                // The pool root itself is kept.
                o.Clear(true);
            }

            _cachePool.Clear();
        }

        /// <summary>
        /// This clears and forgets one key's cache. A later Add with that key starts a fresh one.
        /// </summary>
        public void Clear(K key)
        {
            ObjectCache<T> cache;
            if (_cachePool.TryGetValue(key, out cache))
            {
                cache.Clear(true);
                _cachePool.Remove(key);
            }
        }

    }
    
    /// <summary>
    /// This is the untyped variant for plain GameObjects. SendMessage with DontRequireReceiver lets
    /// objects without OnRestoreFromCache or OnReleaseToCache pass without error.
    /// </summary>
    public class GameObjectCache
    {
        private GameObject _cacheRoot = null;
        private readonly bool _dontDestroyOnLoad;
        private readonly Dictionary<int, GameObject> _cache = new Dictionary<int, GameObject>();
        private List<int> _cacheKeys = new List<int>();
        private string _name;

        public GameObjectCache( string name, bool dontDestroyOnLoad = true )
        {
            _name = name;
            _dontDestroyOnLoad = dontDestroyOnLoad;
        }

        public GameObject root
        {
            get
            {
                if( !_cacheRoot )
                {
                    _cacheRoot = new GameObject("_cache_" + _name);
                    _cacheRoot.SetActive( false );
                    if( _dontDestroyOnLoad )
                    {
                        Object.DontDestroyOnLoad(_cacheRoot);
                    }
                }
                return _cacheRoot;
            }
        }

        public GameObject Fetch()
        {
            if( _cache.Count == 0 )
            {
                return null ;
            }
            int key = _cacheKeys[_cacheKeys.Count-1];
            var o = _cache[key];
            _cache.Remove(key);
            _cacheKeys.RemoveAt(_cacheKeys.Count-1);
            o.SetActive(true);
            o.transform.SetParent(null,true);
            o.SendMessage("OnRestoreFromCache",SendMessageOptions.DontRequireReceiver);
            return o;
        }

        public void Add(GameObject obj)
        {
            if( !obj )
            {
                return ;
            }
            // An object already parented under this root is taken as cached and skipped, so a
            // double Add sends no second release message.
            if (obj.transform.parent == root.transform)
            {
                return;
            }
            obj.SendMessage("OnReleaseToCache",SendMessageOptions.DontRequireReceiver);
            obj.SetActive(false);
            obj.transform.SetParent(root.transform,false);
            // Hash codes are keyed as in ObjectCache; a matching object is not stored twice.
            int code = obj.GetHashCode();
            GameObject oldOne;
            if( ! _cache.TryGetValue( code, out oldOne))
            {
                _cache.Add( code, obj );
                _cacheKeys.Add(code);
            }
            else if( oldOne != obj)
            {
                _cache[code] = obj;
            }
        }

        public void Clear( bool destroyRoot = false )
        {
            foreach( var o in _cache.Values )
            {
                if( o )
                {
                    // The GameObject itself is passed to Destroy, which also removes its children.
                    Object.Destroy(o);
                }
            }
            _cache.Clear();
            _cacheKeys.Clear();
            if( destroyRoot && _cacheRoot )
            {
                Object.Destroy(_cacheRoot);
                _cacheRoot = null;
            }
        }

    }

    public class GameObjectCachePool<KeyType>
    {
        private readonly Dictionary<KeyType, GameObjectCache> _cachePool = new Dictionary<KeyType, GameObjectCache>();
        private GameObject _cacheRoot = null;
        private string _name;
        private bool _dontDestroyRootOnLoad;

        public GameObjectCachePool( string name, bool dontDestroyRootOnLoad = true )
        {
            _name = name;
            _dontDestroyRootOnLoad = dontDestroyRootOnLoad ;
        }

        public GameObject root
        {
            get
            {
                if( !_cacheRoot )
                {
                    _cacheRoot = new GameObject("_" + _name + "Cache");
                    _cacheRoot.SetActive( false );
                    if( _dontDestroyRootOnLoad )
                    {
                        Object.DontDestroyOnLoad(_cacheRoot);
                    }
                }
                return _cacheRoot;
            }
        }

        /// <summary>
        /// Destroying the root also destroys every sub-cache root and cached object under it. If
        /// the root was never used, the getter creates it first and it is then destroyed. The map
        /// is emptied, but _cacheRoot is not nulled until Unity's check sees the object as
        /// destroyed.
        /// </summary>
        public void SafeDestroy()
        {
            Object.Destroy( root );
            _cachePool.Clear();
        }

        public GameObject Fetch(KeyType key)
        {
            GameObjectCache cache;
            if( _cachePool.TryGetValue(key, out cache))
            {
                return cache.Fetch();
            }
            return null;
        }

        public void Add(KeyType key, GameObject o)
        {
            GameObjectCache cache;
            if( ! _cachePool.TryGetValue( key, out cache ) )
            {
                // The key's string form names the sub-cache, e.g. key 7 gives root
                // "_cache_7_Cache".
                cache = new GameObjectCache(key + "_Cache", false);

                cache.root.transform.SetParent(root.transform,false);
                _cachePool.Add( key, cache);
            }
            cache.Add( o );
        }

        public void Clear()
        {
            foreach( var o in _cachePool.Values )
            {
                o.Clear(true);
            }

            _cachePool.Clear();
        }

        public void Clear(KeyType key)
        {
            GameObjectCache cache;
            if( _cachePool.TryGetValue(key, out cache))
            {
                cache.Clear(true);
                _cachePool.Remove(key);
            }
        }

    }

}
