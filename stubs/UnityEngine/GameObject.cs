// Stand-in for UnityEngine (Unity engine): GameObject — a named, layered, tagged holder of
// components with a Transform, active/inactive in its hierarchy; AddComponent runs Awake/OnEnable
// the way Unity does, SetActive runs OnEnable/OnDisable down the hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        private int m_Layer;
        private string m_Tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Stubs.Engine.Register(this);
            AddComponent(typeof(Transform));
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        /// <summary>A bare object for Instantiate: the clone fills in its own components.</summary>
        internal GameObject(string name, bool bare)
        {
            this.name = name;
            Stubs.Engine.Register(this);
        }

        public Transform transform => m_Components.Count > 0 ? m_Components[0] as Transform : null;

        /// <summary>
        /// Any int is kept here, whereas Unity logs an error when a layer outside 0 to 31 is set.
        /// </summary>
        public int layer
        {
            get => m_Layer;
            set => m_Layer = value;
        }

        /// <summary>
        /// Any string is kept here, whereas Unity throws a UnityException when the tag is not one
        /// defined in the project's tag list.
        /// </summary>
        public string tag
        {
            get => m_Tag;
            set => m_Tag = value;
        }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                var p = transform != null ? transform.parent : null;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            Stubs.Engine.ChangeActive(this, () => m_ActiveSelf = value);
        }

        // --- Components ----------------------------------------------------------------------------

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType) && transform != null)
            {
                if (transform.GetType() == componentType || componentType.IsAssignableFrom(transform.GetType())) return transform;
                return Stubs.Engine.ReplaceTransform(this, componentType);
            }
            var c = Stubs.Engine.CreateComponent(componentType, this);
            m_Components.Add(c);
            Stubs.Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var c in EnumerateDown(this, includeInactive)) if (c is T t) return t;
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (var c in EnumerateDown(this, includeInactive)) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            foreach (var c in EnumerateDown(this, includeInactive)) if (type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            foreach (var c in EnumerateUp(this)) if (c is T t) return t;
            return default;
        }

        /// <summary>The first active object named <paramref name="name"/>, or, for a path "a/b/c", the
        /// active object found down that path from a root object named "a".</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (var go in Stubs.Engine.LiveObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[0]) continue;
                if (parts.Length == 1) return go;
                if (go.transform.parent != null) continue;
                var t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        /// <summary>Depth first from <paramref name="root"/>: this object's components, then each child's.</summary>
        internal static IEnumerable<Component> EnumerateDown(GameObject root, bool includeInactive)
        {
            if (root.m_Destroyed || (!includeInactive && !root.activeInHierarchy)) yield break;
            foreach (var c in root.m_Components.ToArray()) if (!c.m_Destroyed) yield return c;
            var t = root.transform;
            if (t == null) yield break;
            foreach (var child in t.m_Children.ToArray())
                foreach (var c in EnumerateDown(child.gameObject, includeInactive)) yield return c;
        }

        /// <summary>This object's components, then its parent's, up to the root (active objects only).</summary>
        internal static IEnumerable<Component> EnumerateUp(GameObject start)
        {
            for (var t = start.transform; t != null; t = t.parent)
            {
                var go = t.gameObject;
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.m_Components.ToArray()) if (!c.m_Destroyed) yield return c;
            }
        }
    }
}
