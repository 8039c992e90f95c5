/*
 * Keeps pools of spawned prefab instances so objects are reused instead of being loaded and
 * created again. SpawnObject fills three category dictionaries lazily. They are indexed by the
 * integer value of PREFAB_TYPE and hold pools keyed by the prefab name with slashes turned into
 * underscores. Separate dictionaries hold the map animation, map effect and map sprite pools. Init
 * must run before any category call, because it creates the category dictionaries. A returned
 * object is reset first, so effects have their particles stopped. It then goes back to its pool,
 * or is destroyed when no pool matches. ClearMap and ClearObject destroy every pool in their group
 * and empty it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ClientCore
{
    public class PrefabPoolManager : TSingleton<PrefabPoolManager>
    {
        private PrefabPoolManager()
        {
        }

        #region PrefabPoolManager

        private bool bInit = false;
        private bool bMapInit = false;

        /// <summary>
        /// Map pools are keyed by the object's raw name, not by the underscore form the category
        /// pools use, and ClearMap empties them.
        /// </summary>
        private Dictionary<string, PrefabPool> animations = new Dictionary<string, PrefabPool>();
        private Dictionary<string, PrefabPool> mapEffects = new Dictionary<string, PrefabPool>();
        private Dictionary<int, PrefabPool> mapSprite = new Dictionary<int, PrefabPool>();

        #endregion

        /// <summary>
        /// Holds one dictionary per category, indexed by (int)PREFAB_TYPE for the values 0 to 2,
        /// and the slots stay null until Init fills them.
        /// </summary>
        private Dictionary<string, PrefabPool>[] prefabPools = new Dictionary<string, PrefabPool>[3];

        /// <summary>
        /// Puts a returning object into an idle state before it is pooled. For effects it stops the
        /// ParticleSystem on the root, or else the first one found among the children, while
        /// pieces, textures and null objects are left as they are.
        /// </summary>
        private static void _ResetOnDespawn(PREFAB_TYPE type, GameObject instance)
        {
            if (instance != null)
            {
                switch (type)
                {
                    case PREFAB_TYPE.PIECE:
                    case PREFAB_TYPE.TEXTURE:
                        {
                            break;
                        }
                    case PREFAB_TYPE.EFFECT:
                        {
                            ParticleSystem ps = instance.GetComponent<ParticleSystem>();
                            if (ps == null)
                            {
                                ps = instance.GetComponentInChildren<ParticleSystem>();
                            }
                            if (ps != null)
                            {
                                ps.Stop();
                            }
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// prefabName 有传子路径的情况
        /// </summary>
        public string GetPrefabName(string prefabName)
        {
            // Turns a name that carries a sub path into one flat pool key, so "Fx/Hit" becomes
            // "Fx_Hit".
            return prefabName.Replace("/", "_");
        }

        #region extensions

        /// <summary>
        /// Destroys every map pool with Destroy(true), then empties the map dictionaries, so a
        /// later GetMapEffect builds a fresh pool.
        /// </summary>
        public void ClearMap()
        {
            foreach(KeyValuePair<int, PrefabPool> pair in mapSprite)
            {
                pair.Value.Destroy(true);
            }
            mapSprite.Clear();

            foreach(KeyValuePair<string, PrefabPool> pair in animations)
            {
                pair.Value.Destroy(true);
            }
            animations.Clear();

            foreach(KeyValuePair<string, PrefabPool> pair in mapEffects)
            {
                pair.Value.Destroy(true);
            }
            mapEffects.Clear();
            bMapInit = false;
        }

        /// <summary>
        /// Does the same for the category pools but keeps the dictionaries themselves, so Init is
        /// not needed again afterwards, though it must have run once or prefabPools[i] is null.
        /// </summary>
        public void ClearObject()
        {
            for (int i = 0, max=prefabPools.Length; i < max; ++i)
            {
                foreach(KeyValuePair<string, PrefabPool> pair in prefabPools[i])
                {
                    pair.Value.Destroy(true);
                }
                prefabPools[i].Clear();
            }
        }

		/// <summary>
		/// Calls DespawnIsDestroy on the category pool for this name when one exists, and does
		/// nothing for an unknown name or a type of 3 or more.
		/// </summary>
		public void DespawnIsDestroyGo(String prefabName,  PREFAB_TYPE type)
		{
			if ((int)type < 3)
			{
				if (prefabPools[((int)type)].ContainsKey(PrefabPoolManager.Singleton.GetPrefabName(prefabName)))
				{
                    prefabPools[(int)type][PrefabPoolManager.Singleton.GetPrefabName(prefabName)].DespawnIsDestroy();
				}
			}
		}


        public void DespawnObject(GameObject instance, PREFAB_TYPE type)
        {
            // Uses the object's own name as the pool name, which the lookup then turns into its
            // underscore key.
            DespawnObject(instance.name, type, instance);
        }

        private void DespawnObject(String prefabName, PREFAB_TYPE type, GameObject instance)
        {
            // The reset runs before the lookup, so an effect is stopped even when it is destroyed
            // because no pool matches.
            PrefabPoolManager._ResetOnDespawn(type, instance);
            switch (type)
            {
                case PREFAB_TYPE.PIECE:
                case PREFAB_TYPE.TEXTURE:
                case PREFAB_TYPE.EFFECT:
                    {
                        if (prefabPools[(int) type].ContainsKey(PrefabPoolManager.Singleton.GetPrefabName(prefabName)))
                        {
                            // The second argument is true only for effects.
                            prefabPools[(int)type][PrefabPoolManager.Singleton.GetPrefabName(prefabName)].Despawn(instance, type == PREFAB_TYPE.EFFECT);
                        }
                        else
                        {
                            // With no pool to take the object back, it is destroyed rather than
                            // left in the scene.
                            UnityEngine.Object.Destroy(instance);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns a map animation to its pool by its raw name, ignores a null object and destroys
        /// an object that has no matching pool.
        /// </summary>
        public void DesSpawnAnimation(GameObject obj)
        {
            if (obj != null)
            {
                if (!animations.ContainsKey(obj.name))
                {
                    GameObject.Destroy(obj);
                    return;
                }

                animations[obj.name].Despawn(obj, true);
            }
        }

        /// <summary>
        /// Works like DesSpawnAnimation but uses the map effect pools.
        /// </summary>
        public void DesSpawnEffect(GameObject obj)
        {
            if (obj != null)
            {
                if (!mapEffects.ContainsKey(obj.name))
                {
                    GameObject.Destroy(obj);
                    return;
                }

                mapEffects[obj.name].Despawn(obj, true);
            }
        }

        public GameObject GetAnimation(string name)
        {
            return null;
        }

        /// <summary>
        /// Creates the pool on the first request, loading from Prefabs/UI, so every call ends in
        /// Spawn on the cached pool for that name.
        /// </summary>
        public GameObject GetMapEffect(string name)
        {
            if (!mapEffects.ContainsKey(name))
            {
                PrefabPool pool = new PrefabPool("Prefabs/UI", name, 1, true);
                mapEffects.Add(name, pool);
            }

            if (!mapEffects.ContainsKey(name))
            {
                return null;
            }

            return mapEffects[name].Spawn();
        }

        public Sprite GetMapSprite(int mapID)
        {
            return null;
        }

        /// <summary>
        /// Gives back the manager's own dictionary rather than a copy, so a caller's changes affect
        /// the pools, and a type of 3 or more gives null.
        /// </summary>
        public Dictionary<string, PrefabPool> GetPoolByType(PREFAB_TYPE type)
        {
            if ((int)type >= 3)
            {
                return null;
            }
            return prefabPools[(int)type];
        }

        public void Init()
        {
            // Makes repeat calls return at once, so calling Init again never wipes the existing
            // pools.
            if (bInit)
            {
                return;
            }
            bInit = true;
            for (int i = 0, max = prefabPools.Length; i < max; ++i )
            {
                prefabPools[i] = new Dictionary<string, PrefabPool>();
            }
        }

        public void InitMap()
        {
        }

        /// <summary>
        /// Returns an instance from the category pool and creates that pool on first use, while a
        /// type of 3 or more gives null.
        /// </summary>
        public GameObject SpawnObject(String prefabName, PREFAB_TYPE type)
        {
            if ((int)type < 3)
            {
                if (prefabPools[(int)type].ContainsKey(PrefabPoolManager.Singleton.GetPrefabName(prefabName)))
                {
                    return prefabPools[(int)type][PrefabPoolManager.Singleton.GetPrefabName(prefabName)].Spawn();
                }

                // 没有
                String path = string.Empty;
                // Picks the base resource folder for the category, and the pool gets the raw
                // prefabName, so a sub path still points below that folder.
                switch (type)
                {
                    case PREFAB_TYPE.PIECE:
                        {
                            path = RPrefab.kPreFabObjectPath;
                            break;
                        }
                    case PREFAB_TYPE.EFFECT:
                        {
                            path = RPrefab.kPreFabEffectPath;
                            break;
                        }
                    case PREFAB_TYPE.TEXTURE:
                        {
                            path = RPrefab.kPreFabTexturePath;
                            break;
                        }
                }

                PrefabPool p = new PrefabPool(path, prefabName, false);

                // Files the pool under the underscore key. For example, EFFECT with "Fx/Hit"
                // builds its pool from "Prefabs/Effects/" and "Fx/Hit" but stores it as "Fx_Hit",
                // which is the key the lookup above finds on the next call.
                prefabPools[(int)type].Add(PrefabPoolManager.Singleton.GetPrefabName(prefabName), p);

                return prefabPools[(int)type][PrefabPoolManager.Singleton.GetPrefabName(prefabName)].Spawn();
            }

            return null;
        }
        #endregion
    }
}
