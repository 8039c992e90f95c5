// Stand-in for PoolManager's SpawnPool (PathologicalGames; the plugin is not on this machine).
// A component pool of named prefabs: Spawn reuses an inactive instance of the prefab or clones it,
// parents it (under the pool unless a parent is given) and activates it; Despawn deactivates it.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        // The pool's prefabs by name, as the pool's inspector list would hold them; the host or a
        // test may fill it. A name not listed is taken as Resources.Load<GameObject>(name).
        public Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

        private readonly Dictionary<string, List<Transform>> _instances = new Dictionary<string, List<Transform>>();

        public Transform Spawn(string prefabName)
        {
            return Spawn(prefabName, transform);
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            Transform inst = Take(prefabName, transform);
            inst.position = pos;
            inst.rotation = rot;
            inst.gameObject.SetActive(true);
            return inst;
        }

        public Transform Spawn(string prefabName, Transform parent)
        {
            Transform inst = Take(prefabName, parent);
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
        }

        private Transform Take(string prefabName, Transform parent)
        {
            if (!_instances.TryGetValue(prefabName, out List<Transform> list))
            {
                list = new List<Transform>();
                _instances[prefabName] = list;
            }
            list.RemoveAll(t => t == null);
            Transform inst = list.Find(t => !t.gameObject.activeSelf);
            if (inst == null)
            {
                if (!prefabs.TryGetValue(prefabName, out Transform prefab))
                {
                    prefab = Resources.Load<GameObject>(prefabName).transform;
                    prefabs[prefabName] = prefab;
                }
                inst = Instantiate(prefab);
                list.Add(inst);
            }
            inst.SetParent(parent, true);
            return inst;
        }
    }
}
