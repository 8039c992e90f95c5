// Stand-in for UnityEngine's Transform and RectTransform (Unity engine is not on this machine).
// A real hierarchy: local position/rotation/scale composed through the parents into world values.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        protected Transform()
        {
        }

        public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }

        public Quaternion localRotation { get => m_localRotation; set => m_localRotation = value; }

        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }

        public Vector3 position
        {
            get => (object)m_parent == null ? m_localPosition : m_parent.LocalToWorld(m_localPosition);
            set => m_localPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => (object)m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
            set => m_localRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        /// <summary>
        /// Internal here; Unity's lossyScale is a public read-only property.
        /// </summary>
        internal Vector3 lossyScale => (object)m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 localEulerAngles
        {
            get => m_localRotation.eulerAngles;
            set => m_localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Matrix4x4 worldToLocalMatrix => Matrix4x4.TRS(position, rotation, lossyScale).inverse;

        // This transform's local space to world space (Unity's TransformPoint).
        internal Vector3 LocalToWorld(Vector3 p)
        {
            Vector3 v = m_localRotation * Vector3.Scale(m_localScale, p) + m_localPosition;
            return (object)m_parent == null ? v : m_parent.LocalToWorld(v);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = (object)m_parent == null ? position : m_parent.InverseTransformPoint(position);
            p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
            return new Vector3(Div(p.x, m_localScale.x), Div(p.y, m_localScale.y), Div(p.z, m_localScale.z));
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void Translate(Vector3 translation) => position = position + rotation * translation;

        public void Rotate(Vector3 axis, float angle) => m_localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            Vector3 p = position;
            position = point + q * (p - point);
            rotation = q * rotation;
        }

        public Transform parent { get => m_parent; set => SetParent(value, true); }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (IsNull(parent))
            {
                parent = null;
            }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            bool was = m_gameObject.Running;
            AttachRaw(parent);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = (object)parent == null ? Vector3.one : parent.lossyScale;
                m_localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            EngineLoop.RunningChanged(m_gameObject, was);
        }

        // Re-parents without touching local values or activation.
        internal void AttachRaw(Transform parent)
        {
            if ((object)m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = parent;
            if ((object)parent != null)
            {
                parent.m_children.Add(this);
            }
        }

        internal Transform RootTransform()
        {
            Transform t = this;
            while ((object)t.m_parent != null)
            {
                t = t.m_parent;
            }
            return t;
        }

        public int childCount => m_children.Count;

        /// <summary>
        /// An out-of-range index throws the list's ArgumentOutOfRangeException here; Unity throws a
        /// UnityException ("Transform child out of bounds").
        /// </summary>
        public Transform GetChild(int index) => m_children[index];

        public int GetSiblingIndex()
        {
            if ((object)m_parent != null)
            {
                return m_parent.m_children.IndexOf(this);
            }
            int i = 0;
            foreach (GameObject go in EngineLoop.s_objects)
            {
                if ((object)go.m_transform == this)
                {
                    return i;
                }
                if ((object)go.m_transform.m_parent == null)
                {
                    i++;
                }
            }
            return 0;
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place here; Unity reorders root objects within the scene.
            if ((object)m_parent == null)
            {
                return;
            }
            List<Transform> list = m_parent.m_children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        // Follows a path of child names ("a/b/c"), inactive children included.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.m_children)
                {
                    if (c.m_gameObject.m_name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if ((object)next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();

        // AddComponent<RectTransform>() on a plain Transform swaps it in place, keeping hierarchy and values.
        internal void ReplaceWith(Type type)
        {
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t.m_gameObject = m_gameObject;
            t.m_localPosition = m_localPosition;
            t.m_localRotation = m_localRotation;
            t.m_localScale = m_localScale;
            t.m_parent = m_parent;
            if ((object)m_parent != null)
            {
                m_parent.m_children[m_parent.m_children.IndexOf(this)] = t;
            }
            t.m_children = m_children;
            foreach (Transform c in m_children)
            {
                c.m_parent = t;
            }
            m_gameObject.m_components[m_gameObject.m_components.IndexOf(this)] = t;
            m_gameObject.m_transform = t;
            m_destroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        internal Vector2 m_sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            // Maps straight onto local x and y here; Unity measures anchoredPosition from the
            // anchor reference point, so the two agree only for some anchor and pivot setups.
            get => new Vector2(m_localPosition.x, m_localPosition.y);
            set => m_localPosition = new Vector3(value.x, value.y, m_localPosition.z);
        }

        public Vector3 anchoredPosition3D { get => m_localPosition; set => m_localPosition = value; }

        public Vector2 sizeDelta { get => m_sizeDelta; set => m_sizeDelta = value; }
    }
}
