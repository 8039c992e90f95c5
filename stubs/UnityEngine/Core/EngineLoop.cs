// Host side of the UnityEngine stand-in (Unity engine is not on this machine): the frame loop that Unity
// runs (Start, FixedUpdate, Update, coroutines, invokes, LateUpdate, end of frame), message dispatch by
// reflection, activation, destruction, hierarchy cloning and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // Called on every scene load after the old roots are destroyed and before sceneLoaded fires.
        public static Action<string> SceneBuilder;

        // Exceptions thrown by game code inside messages, coroutines and callbacks (Unity logs and goes on).
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        internal static readonly List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static readonly List<AsyncOperation> s_asyncLoads = new List<AsyncOperation>();
        internal static string s_pendingScene;
        static bool s_inEndOfFrame;
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float rate;
            public int frame;
            public bool cancelled;
        }

        public static void Frame(float dt)
        {
            Time.s_frameCount++;
            Time.s_unscaledDeltaTime = dt;
            // Time.deltaTime is dt times timeScale with no upper cap, unlike Unity, which clamps
            // it to Time.maximumDeltaTime.
            Time.s_deltaTime = dt * Time.timeScale;
            Time.s_time += Time.s_deltaTime;
            Time.s_realtime += dt;
            RunStarts();
            // FixedUpdate runs exactly once per frame whenever timeScale is positive, whatever dt
            // is; Unity runs as many fixed steps as the elapsed time calls for, which can be none
            // or several.
            if (Time.timeScale > 0f)
            {
                float d = Time.s_deltaTime;
                Time.s_deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Time.s_deltaTime = d;
            }
            CallAll("Update");
            RunCoroutines(false);
            RunInvokes();
            CallAll("LateUpdate");
            EndOfFrame();
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Frame(dt);
            }
        }

        // Drops every object (DontDestroyOnLoad ones too) without messages, clears pending work, resets
        // Time, the active scene and sceneLoaded, and reloads PlayerPrefs from the current data folder.
        public static void Reset()
        {
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                }
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_pendingStart.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_pendingDestroy.Clear();
            s_asyncLoads.Clear();
            s_pendingScene = null;
            Errors.Clear();
            Time.ResetAll();
            SceneManager.ResetAll();
            Resources.s_cache.Clear();
            Application.quitRequested = false;
            PlayerPrefs.Load();
        }

        static void RunStarts()
        {
            while (true)
            {
                MonoBehaviour next = null;
                foreach (MonoBehaviour mb in s_pendingStart)
                {
                    if (!mb.m_destroyed && mb.m_enabled && mb.m_gameObject.Running && (next == null || mb.m_order < next.m_order))
                    {
                        next = mb;
                    }
                }
                if ((object)next == null)
                {
                    break;
                }
                s_pendingStart.Remove(next);
                next.m_started = true;
                Call(next, "Start");
            }
            s_pendingStart.RemoveAll(mb => mb.m_destroyed);
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!mb.m_destroyed && mb.m_started && mb.m_enabled && mb.m_gameObject.Running)
                {
                    Call(mb, message);
                }
            }
        }

        static void EndOfFrame()
        {
            s_inEndOfFrame = true;
            RunCoroutines(true);
            s_inEndOfFrame = false;
            List<KeyValuePair<Object, float>> due = s_pendingDestroy.FindAll(p => p.Value <= Time.time);
            s_pendingDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (KeyValuePair<Object, float> p in due)
            {
                DestroyNow(p.Key, true);
            }
            if (s_pendingScene != null)
            {
                string scene = s_pendingScene;
                s_pendingScene = null;
                LoadNow(scene);
            }
            foreach (AsyncOperation op in s_asyncLoads.ToArray())
            {
                if (op.m_frame < Time.frameCount)
                {
                    s_asyncLoads.Remove(op);
                    LoadNow(op.m_scene);
                    op.m_done = true;
                }
            }
            s_behaviours.RemoveAll(mb => mb.m_destroyed);
            s_coroutines.RemoveAll(co => co.m_done);
            s_invokes.RemoveAll(e => e.cancelled);
        }

        static void LoadNow(string scene)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && !go.m_asset && !go.m_keep && (object)go.m_transform.m_parent == null)
                {
                    DestroyNow(go, true);
                }
            }
            SceneManager.s_active = scene;
            if (SceneBuilder != null)
            {
                SceneBuilder(scene);
            }
            SceneManager.RaiseLoaded(scene);
        }

        // ---- messages ----

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Errors.Add(e);
            if (Debug.Enabled)
            {
                Console.Error.WriteLine(e);
            }
        }

        // The most derived method of that name with at most one parameter, private ones included.
        static MethodInfo FindMethod(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(AnyInstance))
                {
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1
                        && (found == null || mi.GetParameters().Length == 0))
                    {
                        found = mi;
                    }
                }
            }
            s_methods[key] = found;
            return found;
        }

        internal static void Call(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null || m.GetParameters().Length != 0)
            {
                return;
            }
            try
            {
                // Any message that returns an IEnumerator is run as a coroutine here, Awake and
                // Update included; Unity lets Start be a coroutine but not Awake.
                IEnumerator routine = m.Invoke(mb, null) as IEnumerator;
                if (routine != null && mb.m_gameObject.Running)
                {
                    StartRoutine(mb, routine);
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static bool SendTo(Component target, string method, object value)
        {
            MethodInfo m = FindMethod(target.GetType(), method);
            if (m == null)
            {
                return false;
            }
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object arg = value;
                if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType)
                {
                    arg = Activator.CreateInstance(ps[0].ParameterType);
                }
                m.Invoke(target, ps.Length == 0 ? null : new object[] { arg });
            }
            catch (Exception e)
            {
                Report(e);
            }
            return true;
        }

        // ---- activation ----

        internal static void RunningChanged(GameObject go, bool was)
        {
            bool now = go.Running;
            if (!was && now)
            {
                Activate(go);
            }
            else if (was && !now)
            {
                Deactivate(go);
            }
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (!go.Running)
                {
                    return;
                }
                Wake(c);
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (child.m_gameObject.m_activeSelf && go.Running)
                {
                    Activate(child.m_gameObject);
                }
            }
        }

        // Awake once (first activation), then OnEnable when enabled.
        internal static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb == null || mb.m_destroyed)
            {
                return;
            }
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                s_behaviours.Add(mb);
                s_pendingStart.Add(mb);
                Call(mb, "Awake");
            }
            if (mb.m_enabled && !mb.m_enableCalled && !mb.m_destroyed && mb.m_gameObject.Running)
            {
                mb.m_enableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null)
                {
                    Sleep(mb);
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (child.m_gameObject.m_activeSelf)
                {
                    Deactivate(child.m_gameObject);
                }
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (mb.m_enableCalled)
            {
                mb.m_enableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if ((object)mb == null || !mb.m_awoken || mb.m_destroyed || !mb.m_gameObject.Running)
            {
                return;
            }
            if (mb.m_enabled)
            {
                Wake(mb);
            }
            else
            {
                Sleep(mb);
            }
        }

        // ---- destruction ----

        internal static void DestroyNow(Object obj, bool messages)
        {
            // Destroying a Transform is silently ignored here, whereas Unity logs an error and
            // leaves it in place.
            if (Object.IsNull(obj) || obj is Transform)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if ((object)go != null)
            {
                if (messages && go.Running)
                {
                    Deactivate(go);
                }
                if (messages)
                {
                    SendDestroy(go);
                }
                MarkDestroyed(go);
                go.m_transform.AttachRaw(null);
            }
            else if ((object)comp != null)
            {
                MonoBehaviour mb = comp as MonoBehaviour;
                if ((object)mb != null && messages)
                {
                    Sleep(mb);
                    mb.StopAllCoroutines();
                    if (mb.m_awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                }
                comp.m_destroyed = true;
                comp.m_gameObject.m_components.Remove(comp);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null && mb.m_awoken && !mb.m_destroyed)
                {
                    Call(mb, "OnDestroy");
                }
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                SendDestroy(child.m_gameObject);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            s_objects.Remove(go);
            foreach (Component c in go.m_components)
            {
                c.m_destroyed = true;
            }
            foreach (Transform child in go.m_transform.m_children)
            {
                MarkDestroyed(child.m_gameObject);
            }
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_owner = owner, m_routine = routine };
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            object cur;
            try
            {
                if (!co.m_routine.MoveNext())
                {
                    co.m_done = true;
                    return;
                }
                cur = co.m_routine.Current;
            }
            catch (Exception e)
            {
                co.m_done = true;
                Report(e);
                return;
            }
            co.m_frame = Time.frameCount;
            co.m_atEndOfFrame = s_inEndOfFrame;
            if (cur is IEnumerator)
            {
                cur = StartRoutine(co.m_owner, (IEnumerator)cur);
            }
            else if (cur is WaitForSeconds)
            {
                co.m_until = Time.time + ((WaitForSeconds)cur).m_seconds;
            }
            co.m_wait = cur;
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.m_wait;
            if (w is WaitForEndOfFrame)
            {
                return endOfFrame && !(co.m_atEndOfFrame && co.m_frame == Time.frameCount);
            }
            if (endOfFrame || co.m_frame == Time.frameCount)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.time >= co.m_until;
            }
            if (w is Coroutine)
            {
                return ((Coroutine)w).m_done;
            }
            if (w is AsyncOperation)
            {
                return ((AsyncOperation)w).m_done;
            }
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done)
                {
                    continue;
                }
                if (co.m_owner.m_destroyed)
                {
                    co.m_done = true;
                }
                else if (Ready(co, endOfFrame))
                {
                    Resume(co);
                }
            }
        }

        // A coroutine that waits on a finished one goes on at once, as in Unity.
        static void Resume(Coroutine co)
        {
            Step(co);
            if (co.m_done)
            {
                foreach (Coroutine p in s_coroutines.ToArray())
                {
                    if (!p.m_done && p.m_wait == (object)co && !p.m_owner.m_destroyed)
                    {
                        Resume(p);
                    }
                }
            }
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.cancelled || e.owner.m_destroyed)
                {
                    e.cancelled = true;
                    continue;
                }
                if (e.frame != Time.frameCount && Time.time >= e.due)
                {
                    if (e.rate > 0f)
                    {
                        e.due += e.rate;
                    }
                    else
                    {
                        e.cancelled = true;
                    }
                    SendTo(e.owner, e.method, null);
                }
            }
        }

        // ---- queries ----

        internal static List<Object> LiveObjects(Type type, bool includeInactive)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in s_objects)
            {
                if (go.m_destroyed || go.m_transform.RootTransform().m_gameObject.m_asset || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.m_components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
            }
            return found;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject;
            if ((object)srcGo == null && original is Component)
            {
                srcGo = ((Component)original).m_gameObject;
            }
            if ((object)srcGo == null)
            {
                Object copy = original.ShallowCopy();
                copy.m_name = original.m_name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(srcGo, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            root.m_name = srcGo.m_name + "(Clone)";
            if (!Object.IsNull(parent))
            {
                root.m_transform.AttachRaw(parent);
            }
            else
            {
                root.m_transform.m_localPosition = srcGo.m_transform.position;
                root.m_transform.m_localRotation = srcGo.m_transform.rotation;
            }
            if (hasPose)
            {
                root.m_transform.position = position;
                root.m_transform.rotation = rotation;
            }
            RunningChanged(root, false);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            Transform st = src.m_transform;
            GameObject go = new GameObject(src.m_name, st.GetType(), false);
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_activeSelf = src.m_activeSelf;
            map[src] = go;
            map[st] = go.m_transform;
            go.m_transform.m_localPosition = st.m_localPosition;
            go.m_transform.m_localRotation = st.m_localRotation;
            go.m_transform.m_localScale = st.m_localScale;
            foreach (Component c in src.m_components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component n = NewComponent(c.GetType(), go);
                if (c is Behaviour)
                {
                    ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
                }
                map[c] = n;
            }
            foreach (Transform child in st.m_children)
            {
                CloneTree(child.m_gameObject, map).m_transform.AttachRaw(go.m_transform);
            }
            return go;
        }

        // A new component as Unity deserializes it: serialized fields (public or [SerializeField]) left null
        // get an empty string, array or list, or a new [Serializable] object.
        internal static Component NewComponent(Type type, GameObject go)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            for (Type t = type; IsGameType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && f.GetValue(c) == null)
                    {
                        f.SetValue(c, SerializedDefault(f.FieldType));
                    }
                }
            }
            return c;
        }

        static object SerializedDefault(Type t)
        {
            if (t == typeof(string))
            {
                return "";
            }
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(t);
            }
            string ns = t.Namespace ?? "";
            if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !ns.StartsWith("System")
                && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            return null;
        }

        static bool IsGameType(Type t)
        {
            return t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform);
        }

        // Copies the fields that the game's classes (and the other stand-ins) declare; the engine's own
        // bookkeeping in Object/Component/Behaviour/MonoBehaviour/Transform is not copied.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); IsGameType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    // Every declared field is copied, including private and [NonSerialized] ones;
                    // Unity's Instantiate copies only serialized fields, so in Unity the others
                    // keep the values the clone's constructor gave them.
                    f.SetValue(dst, CopyValue(f.GetValue(src), f.GetValue(dst), map, 0));
                }
            }
        }

        // Engine objects of the cloned hierarchy are remapped; arrays and lists are copied element by
        // element; [Serializable] game classes are copied deeply; delegates, engine-side helper classes and
        // other objects the clone's constructor already made stay the clone's own.
        static object CopyValue(object v, object fresh, Dictionary<Object, Object> map, int depth)
        {
            if (v == null)
            {
                return null;
            }
            Object o = v as Object;
            if ((object)o != null)
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string)
            {
                return v;
            }
            if (v is Delegate)
            {
                return fresh;
            }
            Array a = v as Array;
            if (a != null)
            {
                if (a.Rank != 1)
                {
                    return a.Clone();
                }
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    n.SetValue(CopyValue(a.GetValue(i), null, map, depth + 1), i);
                }
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    n.Add(CopyValue(e, null, map, depth + 1));
                }
                return n;
            }
            string ns = t.Namespace ?? "";
            if (t.IsDefined(typeof(SerializableAttribute), false) && !ns.StartsWith("System") && !ns.StartsWith("UnityEngine") && depth < 8)
            {
                object n = RuntimeHelpers.GetUninitializedObject(t);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                {
                    foreach (FieldInfo f in bt.GetFields(AnyInstance))
                    {
                        f.SetValue(n, CopyValue(f.GetValue(v), null, map, depth + 1));
                    }
                }
                return n;
            }
            return fresh ?? v;
        }
    }
}
