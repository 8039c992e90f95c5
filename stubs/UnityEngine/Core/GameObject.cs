// Stand-in for UnityEngine's GameObject (Unity engine is not on this machine).
// Active state drives Awake/OnEnable/OnDisable through EngineLoop; Find* see live, active objects only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_asset;
        internal bool m_keep;
        private string m_tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, typeof(Transform), false)
        {
        }

        internal GameObject(string name, Type transformType, bool asset)
        {
            m_name = name;
            m_asset = asset;
            m_transform = (Transform)Activator.CreateInstance(transformType, true);
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            EngineLoop.s_objects.Add(this);
        }

        public Transform transform => m_transform;

        public GameObject gameObject => this;

        /// <summary>
        /// Any string is accepted here; Unity throws a UnityException when the tag is not defined
        /// in the Tag Manager.
        /// </summary>
        public string tag { get => m_tag; set => m_tag = value; }

        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for other
        /// values.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                Transform p = m_transform.m_parent;
                return m_activeSelf && ((object)p == null || p.m_gameObject.activeInHierarchy);
            }
        }

        // Live (in the scene, not destroyed) and active in the hierarchy: this object gets messages.
        internal bool Running => !m_destroyed && !m_transform.RootTransform().m_gameObject.m_asset && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            bool was = Running;
            m_activeSelf = value;
            EngineLoop.RunningChanged(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            // Only the first type (m_Type0) of each RequireComponent is added here; Unity also
            // adds the second and third types a RequireComponent names.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null)
                {
                    AddComponent(rc.m_Type0);
                }
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(m_transform))
                {
                    m_transform.ReplaceWith(type);
                }
                return m_transform;
            }
            Component c = EngineLoop.NewComponent(type, this);
            if (Running)
            {
                EngineLoop.Wake(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        // Matches the component's class name or the name of any of its base classes.
        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
            {
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    if (t.Name == type)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            List<T> list = new List<T>();
            CollectInChildren(this, false, list, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(this, includeInactive, list, false);
            return list.ToArray();
        }

        static bool CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return false;
            }
            foreach (Component c in go.m_components)
            {
                if (c is T t)
                {
                    list.Add(t);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform child in go.m_transform.m_children)
            {
                if (CollectInChildren(child.m_gameObject, includeInactive, list, firstOnly))
                {
                    return true;
                }
            }
            return false;
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Running)
            {
                return;
            }
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_destroyed)
                {
                    received |= EngineLoop.SendTo(c, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in EngineLoop.s_objects.ToArray())
            {
                if (go.m_name != path[0] || !go.Running || (name.StartsWith("/") && (object)go.m_transform.m_parent != null))
                {
                    continue;
                }
                Transform t = path.Length == 1 ? go.m_transform : go.m_transform.Find(string.Join("/", path, 1, path.Length - 1));
                if ((object)t != null && t.m_gameObject.Running)
                {
                    return t.m_gameObject;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here; Unity throws a UnityException for a
        /// tag missing from the Tag Manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in EngineLoop.s_objects)
            {
                if (go.m_tag == tag && go.Running)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }
    }
}
