/*
 * A pool of instances of one prefab, loaded once from Resources/<path>/<name>. Spawn hands back a
 * parked (inactive) instance, activated, or else a new clone; Despawn parks an instance again.
 * Instances carry the pool's name, without "(Clone)", because PrefabPoolManager finds the pool of
 * a returned object by its name. Instances destroyed by their users are dropped from the pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ClientCore
{
    public class PrefabPool
    {
        /// <summary>
        /// Parent of the instances of UI pools (WindowRoot.InitRoot creates it); while it is null,
        /// UI instances stay at the root.
        /// </summary>
        public static GameObject m_UIRootInstance;

        private GameObject m_Prefab;
        private string m_Name;
        private bool m_IsUI;
        private List<GameObject> m_Instances = new List<GameObject>();

        /// <param name="count">instances created at once and parked</param>
        public PrefabPool(string path, string name, int count, bool isUI)
            : this(path, name, isUI)
        {
            for (int i = 0; i < count && m_Prefab != null; i++)
            {
                Create().SetActive(false);
            }
        }

        public PrefabPool(string path, string name, bool isUI)
        {
            m_Prefab = TSingleton<RPrefab>.Singleton.Load(path, name);
            m_Name = name;
            m_IsUI = isUI;
        }

        public GameObject Spawn()
        {
            m_Instances.RemoveAll(go => go == null);
            for (int i = 0; i < m_Instances.Count; i++)
            {
                if (!m_Instances[i].activeSelf)
                {
                    m_Instances[i].SetActive(true);
                    return m_Instances[i];
                }
            }

            if (m_Prefab == null)
            {
                return null;
            }
            return Create();
        }

        private GameObject Create()
        {
            GameObject instance = GameObject.Instantiate<GameObject>(m_Prefab);
            instance.name = m_Name;
            if (m_IsUI && m_UIRootInstance != null)
            {
                instance.transform.SetParent(m_UIRootInstance.transform, false);
            }
            m_Instances.Add(instance);
            return instance;
        }

        /// <param name="isEffect">true for effects; PrefabPoolManager has already stopped their
        /// particles, so parking is the same for every kind</param>
        public void Despawn(GameObject obj, bool isEffect)
        {
            if (obj == null)
            {
                return;
            }

            obj.SetActive(false);
            if (!m_Instances.Contains(obj))
            {
                m_Instances.Add(obj);
            }
        }

        /// <summary>
        /// Destroys the instances that are out (active) instead of taking them back.
        /// </summary>
        public void DespawnIsDestroy()
        {
            m_Instances.RemoveAll(go => go == null);
            for (int i = m_Instances.Count - 1; i >= 0; i--)
            {
                if (m_Instances[i].activeSelf)
                {
                    Object.Destroy(m_Instances[i]);
                    m_Instances.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Destroys every instance; releasePrefab also drops the loaded prefab, so the pool can no
        /// longer spawn.
        /// </summary>
        public void Destroy(bool releasePrefab)
        {
            for (int i = 0; i < m_Instances.Count; i++)
            {
                if (m_Instances[i] != null)
                {
                    Object.Destroy(m_Instances[i]);
                }
            }
            m_Instances.Clear();
            if (releasePrefab)
            {
                m_Prefab = null;
            }
        }
    }
}
