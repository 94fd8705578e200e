// Stand-in-only driver for the UnityEngine stand-in: runs frames (Start, FixedUpdate, Update,
// coroutines, LateUpdate, then the Destroys due), keeps the registry of live objects, clones for
// Instantiate, and resets the world between runs. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Stubs
{
    /// <summary>
    /// Runs the world in place of Unity's player loop. Every frame is exactly one fixed step of
    /// Time.FrameLength, so FixedUpdate runs once per Update on a clock that counts frames; Unity
    /// instead runs FixedUpdate zero or more times per frame, paced by real time. Components sit in
    /// one registry, and Frame sends each message to them in turn. Destroy requests wait in a queue
    /// until the end of the frame. Reset empties the whole world between runs.
    /// </summary>
    public static class Engine
    {
        /// <summary>Raised by Reset after the world is emptied, so other stand-ins clear their statics.</summary>
        public static event Action Resetting;

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Component> s_Components = new List<Component>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();

        // --- Driving -------------------------------------------------------------------------------

        /// <summary>One frame, which is also one fixed step: the clock moves 0.02 s; Start for new
        /// behaviours, FixedUpdate, Update, the coroutines due, LateUpdate, then the Destroys due.</summary>
        public static void Frame()
        {
            Time.s_FrameCount++;
            RunStarts();
            Broadcast(m => m.FixedUpdate);
            RunStarts();
            Broadcast(m => m.Update);
            RunCoroutines();
            Broadcast(m => m.LateUpdate);
            ProcessDestroys();
            Compact();
        }

        /// <summary>Runs the whole number of 0.02 s frames nearest to <paramref name="seconds"/>, and
        /// at least one for any time above zero.</summary>
        public static void Step(float seconds)
        {
            if (seconds <= 0f) return;
            int frames = Math.Max(1, (int)Math.Round(seconds / (double)Time.FrameLength));
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Destroys every object (with OnDisable/OnDestroy), clears the registries, resets Time
        /// and Random's seed, then raises <see cref="Resetting"/>.</summary>
        public static void Reset()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var live = s_Objects.FindAll(g => !g.m_Destroyed);
                if (live.Count == 0) break;
                foreach (var go in live)
                    if (!go.m_Destroyed && go.transform != null && go.transform.parent == null) DestroyNow(go);
                foreach (var go in live)
                    if (!go.m_Destroyed) DestroyNow(go);
            }
            s_Objects.Clear();
            s_Components.Clear();
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            Time.s_FrameCount = 0;
            Random.InitState(Random.DefaultSeed);
            Resetting?.Invoke();
        }

        // --- Registry ------------------------------------------------------------------------------

        internal static void Register(GameObject go) => s_Objects.Add(go);

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (var go in s_Objects.ToArray()) if (!go.m_Destroyed) yield return go;
        }

        internal static IEnumerable<Component> LiveComponents()
        {
            foreach (var c in s_Components.ToArray()) if (!c.m_Destroyed) yield return c;
        }

        /// <summary>Live objects of the type (GameObjects or components) on active objects.</summary>
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            if (typeof(GameObject).IsAssignableFrom(type))
            {
                foreach (var go in LiveObjects())
                    if (go.activeInHierarchy) yield return go;
                yield break;
            }
            foreach (var c in LiveComponents())
                if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) yield return c;
        }

        private static void Compact()
        {
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // --- Messages ------------------------------------------------------------------------------

        /// <summary>Unity's message methods of one type, found by name at any visibility on the type or
        /// its bases (the most derived declaration wins).</summary>
        private sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;
        }

        private static readonly Dictionary<Type, Messages> s_Messages = new Dictionary<Type, Messages>();

        private static Messages MessagesOf(Type type)
        {
            if (s_Messages.TryGetValue(type, out var m)) return m;
            m = new Messages
            {
                Awake = Find(type, "Awake"),
                OnEnable = Find(type, "OnEnable"),
                Start = Find(type, "Start"),
                FixedUpdate = Find(type, "FixedUpdate"),
                Update = Find(type, "Update"),
                LateUpdate = Find(type, "LateUpdate"),
                OnDisable = Find(type, "OnDisable"),
                OnDestroy = Find(type, "OnDestroy"),
            };
            s_Messages[type] = m;
            return m;
        }

        private static MethodInfo Find(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                var mi = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
                if (mi != null && !mi.IsGenericMethodDefinition) return mi;
            }
            return null;
        }

        private static object Send(Component c, MethodInfo method)
        {
            if (method == null) return null;
            try
            {
                return method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        private static void Broadcast(Func<Messages, MethodInfo> pick)
        {
            foreach (var c in s_Components.ToArray())
            {
                if (c.m_Destroyed || !c.m_Started || !c.m_OnEnableCalled) continue;
                var mi = pick(MessagesOf(c.GetType()));
                if (mi != null) Send(c, mi);
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (var c in s_Components.ToArray())
                {
                    if (c.m_Destroyed || c.m_Started || !c.m_OnEnableCalled) continue;
                    c.m_Started = true;
                    any = true;
                    var result = Send(c, MessagesOf(c.GetType()).Start);
                    if (result is IEnumerator routine && c is MonoBehaviour mb && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
                        StartCoroutine(mb, routine);
                }
                if (!any) break;
            }
        }

        private static bool IsEnabled(Component c) => !(c is Behaviour b) || b.m_Enabled;

        /// <summary>Awake (once) and OnEnable (when enabled) for the components of an object that has
        /// just become active in its hierarchy.</summary>
        private static void Activate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !go.activeInHierarchy) continue;
                if (!c.m_Awoken)
                {
                    c.m_Awoken = true;
                    Send(c, MessagesOf(c.GetType()).Awake);
                }
                if (c.m_Destroyed || !go.activeInHierarchy) continue;
                if (IsEnabled(c) && !c.m_OnEnableCalled)
                {
                    c.m_OnEnableCalled = true;
                    Send(c, MessagesOf(c.GetType()).OnEnable);
                }
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb) StopAll(mb);
                if (c.m_Destroyed || !c.m_OnEnableCalled) continue;
                c.m_OnEnableCalled = false;
                Send(c, MessagesOf(c.GetType()).OnDisable);
            }
        }

        internal static void RefreshEnabled(Behaviour b)
        {
            var go = b.gameObject;
            if (go == null || !go.activeInHierarchy || !b.m_Awoken) return;
            if (b.m_Enabled && !b.m_OnEnableCalled)
            {
                b.m_OnEnableCalled = true;
                Send(b, MessagesOf(b.GetType()).OnEnable);
            }
            else if (!b.m_Enabled && b.m_OnEnableCalled)
            {
                b.m_OnEnableCalled = false;
                Send(b, MessagesOf(b.GetType()).OnDisable);
            }
        }

        private static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            void Walk(GameObject g)
            {
                list.Add(g);
                var t = g.transform;
                if (t == null) return;
                foreach (var child in t.m_Children.ToArray()) Walk(child.gameObject);
            }
            Walk(root);
            return list;
        }

        /// <summary>Applies a change to activity or parenting, then runs Awake/OnEnable or OnDisable on
        /// every object under <paramref name="root"/> whose activeInHierarchy changed.</summary>
        internal static void ChangeActive(GameObject root, Action change)
        {
            var nodes = Subtree(root);
            var before = new bool[nodes.Count];
            for (int i = 0; i < nodes.Count; i++) before[i] = nodes[i].activeInHierarchy;
            change();
            for (int i = 0; i < nodes.Count; i++)
            {
                var g = nodes[i];
                if (g.m_Destroyed) continue;
                bool after = g.activeInHierarchy;
                if (after == before[i]) continue;
                if (after) Activate(g);
                else Deactivate(g);
            }
        }

        // --- Components ----------------------------------------------------------------------------

        internal static Component CreateComponent(Type type, GameObject go)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            return c;
        }

        /// <summary>Registers a component just added by AddComponent; Awake and OnEnable run now when its
        /// object is active, as in Unity.</summary>
        internal static void ComponentAdded(Component c)
        {
            s_Components.Add(c);
            var go = c.gameObject;
            if (!go.activeInHierarchy) return;
            c.m_Awoken = true;
            Send(c, MessagesOf(c.GetType()).Awake);
            if (c.m_Destroyed || !go.activeInHierarchy || !IsEnabled(c) || c.m_OnEnableCalled) return;
            c.m_OnEnableCalled = true;
            Send(c, MessagesOf(c.GetType()).OnEnable);
        }

        /// <summary>AddComponent of a Transform subclass (RectTransform): the object's Transform becomes
        /// that type, keeping its values, parent, place among siblings and children.</summary>
        internal static Transform ReplaceTransform(GameObject go, Type type)
        {
            var old = go.transform;
            var nt = (Transform)CreateComponent(type, go);
            nt.m_LocalPosition = old.m_LocalPosition;
            nt.m_LocalRotation = old.m_LocalRotation;
            nt.m_LocalScale = old.m_LocalScale;
            nt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                int i = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[i] = nt;
            }
            nt.m_Children.AddRange(old.m_Children);
            foreach (var child in nt.m_Children) child.m_Parent = nt;
            old.m_Children.Clear();
            old.m_Destroyed = true;
            go.m_Components[0] = nt;
            ComponentAdded(nt);
            return nt;
        }

        // --- Coroutines ----------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            owner.m_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            co.m_Owner.m_Coroutines.Remove(co);
        }

        private static void StopAll(MonoBehaviour mb)
        {
            foreach (var co in mb.m_Coroutines.ToArray()) StopCoroutine(co);
        }

        /// <summary>Runs a coroutine until its next yield; a nested IEnumerator runs in place until it
        /// ends. A coroutine that throws is logged and stopped, as in Unity.</summary>
        private static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0)
                {
                    StopCoroutine(co);
                    return;
                }
                var top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    StopCoroutine(co);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_WaitFrame = Time.s_FrameCount;
                // Only WaitForSeconds gets a due time, counted as frames times the frame length.
                // Any yield that is neither an IEnumerator nor a WaitForSeconds resumes one frame
                // later, after Update. Unity instead waits for a yielded Coroutine to finish, and
                // for a WaitForEndOfFrame until the end of that frame.
                co.m_WaitUntil = y is WaitForSeconds w ? Now + w.m_Seconds : 0;
                return;
            }
        }

        /// <summary>The clock in double precision, for due times.</summary>
        private static double Now => Time.s_FrameCount * (double)Time.FrameLength;

        /// <summary>After Update: resumes each coroutine whose wait is over — null (or anything else)
        /// waits one frame, WaitForSeconds until its time has passed.</summary>
        private static void RunCoroutines()
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done || Time.s_FrameCount <= co.m_WaitFrame || Now < co.m_WaitUntil - 1e-5) continue;
                Advance(co);
            }
        }

        // --- Destroy -------------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, delay > 0f ? Now + delay : double.NegativeInfinity));
        }

        private static void ProcessDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var due = new List<Object>();
                for (int i = 0; i < s_PendingDestroy.Count; i++)
                {
                    if (s_PendingDestroy[i].Value > Now + 1e-5) continue;
                    due.Add(s_PendingDestroy[i].Key);
                    s_PendingDestroy.RemoveAt(i);
                    i--;
                }
                if (due.Count == 0) break;
                foreach (var o in due) if (!o.m_Destroyed) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb) StopAll(mb);
            if (c.m_OnEnableCalled)
            {
                c.m_OnEnableCalled = false;
                Send(c, MessagesOf(c.GetType()).OnDisable);
            }
            if (c.m_Destroyed) return;
            if (c.m_Awoken) Send(c, MessagesOf(c.GetType()).OnDestroy);
            c.m_Destroyed = true;
            c.gameObject?.m_Components.Remove(c);
        }

        /// <summary>The hierarchy is disabled first (OnDisable), then OnDestroy runs on each component that
        /// had woken, then everything is marked destroyed and the root leaves its parent.</summary>
        private static void DestroyGameObject(GameObject root)
        {
            var nodes = Subtree(root);
            foreach (var g in nodes) Deactivate(g);
            foreach (var g in nodes)
                foreach (var c in g.m_Components.ToArray())
                    if (!c.m_Destroyed && c.m_Awoken) Send(c, MessagesOf(c.GetType()).OnDestroy);
            var t = root.transform;
            if (t != null && t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
            }
            foreach (var g in Subtree(root))
            {
                foreach (var c in g.m_Components)
                {
                    if (c is MonoBehaviour mb) StopAll(mb);
                    c.m_Destroyed = true;
                }
                g.m_Destroyed = true;
            }
        }

        // --- Instantiate ---------------------------------------------------------------------------

        /// <summary>Instantiate of a GameObject: the copy of its hierarchy, put under
        /// <paramref name="parent"/> (keeping its local values) or at <paramref name="position"/>, else
        /// where the original is; Awake and OnEnable run on it once it is complete.</summary>
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            var root = (GameObject)original;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            var copy = CloneTree(root, null, map, pairs);
            copy.name = root.name + "(Clone)";
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);

            var ct = copy.transform;
            var ot = root.transform;
            if (parent != null)
            {
                ct.m_Parent = parent;
                parent.m_Children.Add(ct);
            }
            if (position.HasValue)
            {
                ct.position = position.Value;
                ct.rotation = rotation ?? Quaternion.identity;
            }
            else if (parent == null)
            {
                ct.position = ot.position;
                ct.rotation = ot.rotation;
                ct.m_LocalScale = ot.lossyScale;
            }

            foreach (var p in pairs) s_Components.Add(p.Value);
            if (copy.activeInHierarchy)
                foreach (var node in Subtree(copy))
                    if (!node.m_Destroyed && node.activeInHierarchy) Activate(node);

            return copy;
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var dst = new GameObject(src.name, true);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            dst.hideFlags = src.hideFlags;
            map[src] = dst;
            foreach (var sc in src.m_Components)
            {
                if (sc.m_Destroyed) continue;
                var dc = CreateComponent(sc.GetType(), dst);
                dst.m_Components.Add(dc);
                map[sc] = dc;
                pairs.Add(new KeyValuePair<Component, Component>(sc, dc));
                if (sc is Behaviour sb) ((Behaviour)dc).m_Enabled = sb.m_Enabled;
                if (sc is Transform st)
                {
                    var dt = (Transform)dc;
                    dt.m_LocalPosition = st.m_LocalPosition;
                    dt.m_LocalRotation = st.m_LocalRotation;
                    dt.m_LocalScale = st.m_LocalScale;
                    if (parent != null)
                    {
                        dt.m_Parent = parent;
                        parent.m_Children.Add(dt);
                    }
                }
            }
            foreach (var child in src.transform.m_Children.ToArray())
                if (!child.m_Destroyed) CloneTree(child.gameObject, dst.transform, map, pairs);
            return dst;
        }

        // Field copying follows Unity's serialisation: on the stand-ins of Unity's own components
        // (namespaces UnityEngine*, TMPro) every field is copied; on scripts, public or [SerializeField]
        // fields of serialisable types. References into the cloned hierarchy point at the clone;
        // arrays, lists and [Serializable] classes are copied, not shared.

        private static readonly HashSet<Type> EngineBases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform)
        };

        private static readonly object Skip = new object();

        private static bool IsBuiltIn(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns == "UnityEngine" || ns.StartsWith("UnityEngine.", StringComparison.Ordinal) || ns == "TMPro";
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = src.GetType(); t != null && !EngineBases.Contains(t); t = t.BaseType)
            {
                bool builtIn = IsBuiltIn(t);
                foreach (var f in t.GetFields(flags))
                {
                    if (f.IsLiteral) continue;
                    if (!builtIn && !IsSerialized(f)) continue;
                    var v = CopyValue(f.GetValue(src), map, builtIn, 0);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType, true);
        }

        private static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
            if (IsBuiltIn(t)) return true;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map, bool builtIn, int depth)
        {
            // A null array, list or [Serializable] object stays null on the copy. Unity's
            // serializer would give a script's field an empty collection or a new object instead.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var t = v.GetType();
            // A struct is copied whole, including any of its fields Unity would not serialize.
            // Unity would leave those fields at their defaults on the copy.
            if (t.IsValueType || v is string) return v;
            if (v is Array arr && arr.Rank == 1)
            {
                var et = t.GetElementType();
                var copy = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    var e = CopyValue(arr.GetValue(i), map, builtIn, depth + 1);
                    if (e != Skip) copy.SetValue(e, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v;
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in src)
                {
                    var e = CopyValue(item, map, builtIn, depth + 1);
                    copy.Add(e == Skip ? null : e);
                }
                return copy;
            }
            // The object is rebuilt as its own runtime type, so a subclass keeps its fields.
            // Unity, without SerializeReference, stores it as the field's declared type and drops
            // the subclass's fields.
            if (depth < 10 && !typeof(Delegate).IsAssignableFrom(t) && (IsBuiltIn(t) || t.IsDefined(typeof(SerializableAttribute), false)))
            {
                object copy;
                try { copy = Activator.CreateInstance(t, true); }
                catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(t); }
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                {
                    bool all = IsBuiltIn(bt);
                    foreach (var f in bt.GetFields(flags))
                    {
                        if (f.IsLiteral || (!all && !IsSerialized(f))) continue;
                        var e = CopyValue(f.GetValue(v), map, all, depth + 1);
                        if (e != Skip) f.SetValue(copy, e);
                    }
                }
                return copy;
            }
            return builtIn ? v : Skip;
        }
    }
}
