// Stand-in for UnityEngine (Unity engine): GameObject — a named, layered, taggable holder of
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

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Stubs.Engine.Register(this);
            AddComponentInternal(typeof(Transform));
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

        public GameObject gameObject => this;

        public int layer
        {
            get => m_Layer;
            set
            {
                if (value < 0 || value > 31) throw new ArgumentException("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                m_Layer = value;
            }
        }

        public string tag
        {
            get => m_Tag;
            set => m_Tag = value ?? "Untagged";
        }

        public bool CompareTag(string tag) => m_Tag == tag;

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
            if (m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            return AddComponentInternal(componentType);
        }

        private Component AddComponentInternal(Type componentType)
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

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var c in EnumerateDown(this, includeInactive)) if (c is T t) return t;
            return default;
        }

        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (var c in EnumerateDown(this, includeInactive)) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (var c in EnumerateDown(this, includeInactive)) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            foreach (var c in EnumerateDown(this, includeInactive)) if (type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive)
        {
            foreach (var c in EnumerateUp(this, includeInactive)) if (c is T t) return t;
            return default;
        }

        public Component GetComponentInParent(Type type)
        {
            foreach (var c in EnumerateUp(this, false)) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (var c in EnumerateUp(this, includeInactive)) if (c is T t) list.Add(t);
            return list.ToArray();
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

        internal static IEnumerable<Component> EnumerateUp(GameObject start, bool includeInactive)
        {
            for (var t = start.transform; t != null; t = t.parent)
            {
                var go = t.gameObject;
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (var c in go.m_Components.ToArray()) if (!c.m_Destroyed) yield return c;
            }
        }

        // --- Find ----------------------------------------------------------------------------------

        /// <summary>The first active object with this name, or a path "a/b/c" from a root object.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                string trimmed = name.TrimStart('/');
                int slash = trimmed.IndexOf('/');
                string rootName = slash < 0 ? trimmed : trimmed.Substring(0, slash);
                foreach (var go in Stubs.Engine.LiveObjects())
                {
                    if (go.transform.parent != null || go.name != rootName || !go.activeInHierarchy) continue;
                    if (slash < 0) return go;
                    var t = go.transform.Find(trimmed.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (var go in Stubs.Engine.LiveObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException() { }
        public MissingReferenceException(string message) : base(message) { }
    }
}
