/*
 * Wraps Unity's Resources loading and instantiation for prefabs and holds the folder paths under
 * Resources that callers such as the pool manager pair with prefab names. Load builds the full
 * path with Fullname and loads it as a GameObject. The Instantiate overloads clone an object and
 * place it under a parent in different ways, and the path-based one loads the object first. The
 * Find methods look up scene objects by tag.
 */
using UnityEngine;
using System;

namespace ClientCore
{
    public class RPrefab : RResource<RPrefab>
    {
        /// <summary>
        /// Paths are relative to a Resources folder. Some end with a slash and some do not, and
        /// Fullname covers both by adding a slash only when one is missing.
        /// </summary>
        public const string kPreFabAnimationPath = "Prefabs/Animations";
        public const string kPreFabEffectPath = "Prefabs/Effects/";
        public const string kPreFabMapEditorPath = "Prefabs/MapEditor";
        public const string kPreFabObjectPath = "Prefabs/Objects";
        public const string kPrefabPath = "Prefabs/";
        public const string kPreFabTexturePath = "Prefabs/Textures/";
        public const string kPreFabUIPath = "Prefabs/UI";
        public const string kPreFabGlobalUIPath = "Prefabs/GlobalUI";
        private RPrefab()
        {

        }

        public void Destroy(UnityEngine.Object obj)
        {
            UnityEngine.Object.Destroy(obj);
        }

        /// <summary>
        /// Returns the object only when exactly one object carries the tag, so zero or several
        /// matches give null.
        /// </summary>
        public GameObject Find(string tagname)
        {
            GameObject[] tagobjs = GameObject.FindGameObjectsWithTag(tagname);
            if (tagobjs != null && tagobjs.Length == 1)
            {
                return tagobjs[0];
            }
            return null;
        }

        /// <summary>
        /// Compares names only in that same single-match case, so it returns an object only when
        /// one object has the tag and its name equals the given name.
        /// </summary>
        public GameObject Find(string tagname, string name)
        {
            GameObject[] tagobjs = GameObject.FindGameObjectsWithTag(tagname);
            if (tagobjs != null && (tagobjs.Length == 1))
            {
                for (int i = 0; i < tagobjs.Length; ++i)
                {
                    if (tagobjs[i].gameObject.name == name)
                    {
                        return tagobjs[i];
                    }
                }
            }
            return null;
        }
        public GameObject Instantiate(GameObject prefab, Transform parent)
        {
            if (prefab == null)
            {
                return null;
            }
            GameObject instance = GameObject.Instantiate<GameObject>(prefab);
            if (parent != null)
            {
                // Passing false keeps local values rather than the world position, and the clone
                // then takes the prefab's own local position, rotation and scale relative to the
                // new parent.
                instance.transform.SetParent(parent, false);
            }
            instance.transform.localPosition = prefab.transform.localPosition;
            instance.transform.localRotation = prefab.transform.localRotation;
            instance.transform.localScale = prefab.transform.localScale;
            return instance;
        }

        public GameObject Instantiate(UnityEngine.Object original)
        {
            if (original != null)
            {
                return UnityEngine.Object.Instantiate(original) as GameObject;
            }
            return null;
        }
        public GameObject Instantiate(UnityEngine.Object original, Transform parent)
        {
            if (original == null) return null;

            GameObject instance = UnityEngine.Object.Instantiate(original) as GameObject;
            // This call keeps the world position, and the scale is then set to one whatever the
            // original's scale was.
            instance.transform.SetParent(parent);
            instance.transform.localScale = Vector3.one;
            return instance;
        }
        public GameObject Instantiate(string path, string name, Transform parent)
        {
            GameObject original = Load(path, name);
            return Instantiate(original, parent);
        }
        public GameObject Instantiate(UnityEngine.Object original, Vector3 position, Quaternion rotation)
        {
            if (original != null)
            {
                return UnityEngine.Object.Instantiate(original, position, rotation) as GameObject;
            }
            return null;
        }
        public GameObject Load(string path, string name)
        {
            // For example, "Prefabs/Objects" with "Box" loads "Prefabs/Objects/Box", and a missing
            // asset or one that is not a GameObject gives null.
            string fullname = Fullname(path, name);
            return Load(fullname, typeof(GameObject)) as GameObject;
        }
    }
}
