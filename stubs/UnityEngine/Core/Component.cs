// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (Unity engine is not on this machine).
// Messages (Awake, Start, Update, ...) are found by reflection, private ones included, and called by EngineLoop.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Components keep their owner GameObject and pass every component lookup on to it. Behaviour
    /// tells EngineLoop only when enabled really changes. MonoBehaviour's coroutines and repeating
    /// invokes are entries in EngineLoop's shared lists: stopping or cancelling only marks the
    /// matching entries by owner, and StopCoroutine also matches the same enumerator.
    /// </summary>
    public class Component : Object
    {
        private static int s_nextOrder;
        internal GameObject m_gameObject;
        internal int m_order = ++s_nextOrder;

        public GameObject gameObject => m_gameObject;

        public Transform transform => (object)m_gameObject == null ? null : m_gameObject.m_transform;

        public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>(false);
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled != value)
                {
                    m_enabled = value;
                    EngineLoop.EnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled => m_enabled && !m_destroyed && m_gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;
        internal bool m_enableCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null || m_destroyed || !m_gameObject.Running)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartRoutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in EngineLoop.s_coroutines)
            {
                if (ReferenceEquals(co.m_owner, this) && co.m_routine == routine)
                {
                    co.m_done = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in EngineLoop.s_coroutines)
            {
                if (ReferenceEquals(co.m_owner, this))
                {
                    co.m_done = true;
                }
            }
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.s_invokes.Add(new EngineLoop.InvokeEntry
            {
                owner = this, method = methodName, due = Time.time + time, rate = repeatRate, frame = Time.frameCount
            });
        }

        public void CancelInvoke(string methodName)
        {
            foreach (EngineLoop.InvokeEntry e in EngineLoop.s_invokes)
            {
                if (ReferenceEquals(e.owner, this) && e.method == methodName)
                {
                    e.cancelled = true;
                }
            }
        }
    }
}
