// Stand-in for UnityEngine's Object and ScriptableObject (Unity engine is not on this machine).
// A destroyed object compares equal to null; Instantiate clones a whole hierarchy (see EngineLoop.Clone).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        internal string m_name = "";

        public string name
        {
            get
            {
                Component c = this as Component;
                if ((object)c == null)
                {
                    return m_name;
                }
                return (object)c.m_gameObject == null ? "" : c.m_gameObject.m_name;
            }
            set
            {
                Component c = this as Component;
                if ((object)c == null)
                {
                    m_name = value;
                }
                else if ((object)c.m_gameObject != null)
                {
                    c.m_gameObject.m_name = value;
                }
            }
        }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && (object)o == null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public static Object Instantiate(Object original) => EngineLoop.Clone(original, null, false, Vector3.zero, Quaternion.identity);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => EngineLoop.Clone(original, null, true, position, rotation);

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)EngineLoop.Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                EngineLoop.s_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
        }

        public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj, true);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component)
            {
                go = ((Component)target).m_gameObject;
            }
            if (!IsNull(go))
            {
                // The root of any object passed in is kept here; Unity accepts only root
                // GameObjects or components on them, and logs a warning for a child.
                go.transform.RootTransform().m_gameObject.m_keep = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T), false);
        }

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            return (T)FindObjectOfType(typeof(T), includeInactive);
        }

        static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (Object o in EngineLoop.LiveObjects(type, includeInactive))
            {
                return o;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in EngineLoop.LiveObjects(typeof(T), false))
            {
                list.Add((T)o);
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// Empty here; Unity's ScriptableObject also offers CreateInstance to make instances.
    /// </summary>
    public class ScriptableObject : Object
    {
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
