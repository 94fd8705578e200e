// Stand-in for UnityEngine (Unity engine): UnityEngine.Object — names, instance ids, Destroy (at the end
// of the frame or after a delay) and DestroyImmediate, Instantiate (a GameObject is cloned with its
// components and children), FindObjectOfType / FindObjectsOfType, and Unity's "a destroyed object equals null".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        HideAndDontSave = 61
    }

    public class Object
    {
        private static int s_NextInstanceID;

        private int m_InstanceID;
        private string m_Name = "";
        internal bool m_Destroyed;

        public Object()
        {
            m_InstanceID = --s_NextInstanceID;
        }

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) => m_Name = value ?? "";

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => m_InstanceID;

        public override int GetHashCode() => m_InstanceID;

        public override bool Equals(object other)
        {
            if (other is Object o) return CompareBaseObjects(this, o);
            return other == null && m_Destroyed;
        }

        public override string ToString() => GetType().Name + " '" + name + "'" + (m_Destroyed ? " (destroyed)" : "");

        private static bool IsNullOrDestroyed(Object o) => (object)o == null || o.m_Destroyed;

        private static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lNull = IsNullOrDestroyed(lhs), rNull = IsNullOrDestroyed(rhs);
            if (lNull || rNull) return lNull && rNull;
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y) => CompareBaseObjects(x, y);
        public static bool operator !=(Object x, Object y) => !CompareBaseObjects(x, y);

        // --- Destroy -------------------------------------------------------------------------------

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsNullOrDestroyed(obj)) return;
            Stubs.Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNullOrDestroyed(obj)) return;
            Stubs.Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // One scene only: nothing is unloaded, so there is nothing to keep.
        }

        // --- Instantiate ---------------------------------------------------------------------------

        public static Object Instantiate(Object original)
            => Stubs.Engine.Clone(original, null, null, null);

        public static T Instantiate<T>(T original) where T : Object
            => (T)Stubs.Engine.Clone(original, null, null, null);

        public static Object Instantiate(Object original, Transform parent)
            => Stubs.Engine.Clone(original, parent, null, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
            => Stubs.Engine.Clone(original, null, position, rotation);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
            => Stubs.Engine.Clone(original, parent, position, rotation);

        // --- Find ----------------------------------------------------------------------------------

        /// <summary>The first live object of the type on an active object, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var o in Stubs.Engine.FindObjects(typeof(T))) return (T)o;
            return null;
        }

        /// <summary>Every live object of the type on an active object.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in Stubs.Engine.FindObjects(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
    }
}
