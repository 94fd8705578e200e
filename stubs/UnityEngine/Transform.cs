// Stand-in for UnityEngine (Unity engine): Transform — local position, rotation and scale under an
// optional parent, world values composed through the parents, child lists with Find by name/path
// (a transform enumerates its children).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps local position, rotation and scale under an optional parent and composes world values
    /// by walking up the parents. Unlike Unity, where localEulerAngles, eulerAngles and forward can
    /// also be set, here these three can only be read.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        protected Transform() { }

        // --- Local values --------------------------------------------------------------------------

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set => m_LocalPosition = value;
        }

        public Quaternion localRotation
        {
            get => m_LocalRotation;
            set => m_LocalRotation = value.normalized;
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set => m_LocalScale = value;
        }

        public Vector3 localEulerAngles => m_LocalRotation.eulerAngles;

        // --- World values --------------------------------------------------------------------------

        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = (m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value).normalized;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        /// <summary>The world scale, ignoring the skew a rotated parent with an uneven scale gives.</summary>
        public Vector3 lossyScale
        {
            get
            {
                if (m_Parent == null) return m_LocalScale;
                return Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
            }
        }

        public Vector3 forward => rotation * Vector3.forward;

        // --- Points and directions -----------------------------------------------------------------

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
        }

        private static float Div(float a, float b) => b == 0f ? 0f : a / b;

        // --- Hierarchy -----------------------------------------------------------------------------

        public Transform parent => m_Parent;

        public int childCount => m_Children.Count;

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent) return;
            Stubs.Engine.ChangeActive(gameObject, () =>
            {
                Vector3 wp = position;
                Quaternion wr = rotation;
                Vector3 ws = lossyScale;
                if (m_Parent != null) m_Parent.m_Children.Remove(this);
                m_Parent = parent;
                if (m_Parent != null) m_Parent.m_Children.Add(this);
                if (worldPositionStays)
                {
                    position = wp;
                    rotation = wr;
                    Vector3 ps = m_Parent != null ? m_Parent.lossyScale : Vector3.one;
                    m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                }
            });
        }

        public Transform GetChild(int index) => m_Children[index];

        /// <summary>A direct child by name, or a path "a/b/c" of names down the hierarchy.</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.m_Children)
                    if (!c.m_Destroyed && c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        /// <summary>The direct children, in order (foreach over a transform).</summary>
        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
    }
}
