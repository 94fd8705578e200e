// Stand-in for UnityEngine (Unity engine): Physics2D's queries (ray, line and circle casts, point,
// circle and box overlaps) over the enabled colliders of active objects, filtered by layer mask, depth
// and Physics2D.queriesHitTriggers; RaycastHit2D.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        private Collider2D m_Collider;

        public Vector2 centroid { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }

        public Collider2D collider
        {
            get => m_Collider;
            internal set => m_Collider = value;
        }

        public Rigidbody2D rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;

        public Transform transform
        {
            get
            {
                var rb = rigidbody;
                if (rb != null) return rb.transform;
                return m_Collider != null ? m_Collider.transform : null;
            }
        }

        public static implicit operator bool(RaycastHit2D hit) => hit.m_Collider != null;
    }

    public class Physics2D
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        internal static void ResetSettings()
        {
            queriesHitTriggers = true;
            queriesStartInColliders = true;
            gravity = new Vector2(0f, -9.81f);
        }

        /// <summary>The fixed step's physics; bodies are moved by the scripts that own them.</summary>
        internal static void Step(float dt)
        {
        }

        private static IEnumerable<Collider2D> Candidates(int layerMask, float minDepth, float maxDepth)
        {
            foreach (var c in Stubs.Engine.LiveComponents())
            {
                if (!(c is Collider2D col) || !col.enabled) continue;
                var go = col.gameObject;
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                if (col.isTrigger && !queriesHitTriggers) continue;
                float z = col.transform.position.z;
                if (z < minDepth || z > maxDepth) continue;
                yield return col;
            }
        }

        // --- Casts ---------------------------------------------------------------------------------

        private static List<RaycastHit2D> CastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            if (float.IsNaN(distance) || distance < 0f) distance = 0f;
            foreach (var col in Candidates(layerMask, minDepth, maxDepth))
            {
                var shape = col.WorldShape();
                if (!shape.Cast(origin, dir, distance, radius, out float d, out Vector2 point, out Vector2 normal)) continue;
                if (d == 0f && !queriesStartInColliders) continue;
                hits.Add(new RaycastHit2D
                {
                    collider = col,
                    centroid = origin + dir * d,
                    point = point,
                    normal = normal,
                    distance = d,
                    fraction = float.IsInfinity(distance) || distance <= 0f ? 0f : d / distance,
                });
            }
            // Stable: equal distances keep the colliders' creation order.
            var sorted = new List<RaycastHit2D>(hits.Count);
            foreach (var h in hits)
            {
                int i = sorted.Count;
                while (i > 0 && sorted[i - 1].distance > h.distance) i--;
                sorted.Insert(i, h);
            }
            return sorted;
        }

        private static RaycastHit2D First(List<RaycastHit2D> hits) => hits.Count > 0 ? hits[0] : default;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
            => Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
            => Raycast(origin, direction, distance, DefaultRaycastLayers);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
            => First(CastAll(origin, 0f, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity));

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth)
            => First(CastAll(origin, 0f, direction, distance, layerMask, minDepth, float.PositiveInfinity));

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
            => First(CastAll(origin, 0f, direction, distance, layerMask, minDepth, maxDepth));

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
            => RaycastAll(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
            => RaycastAll(origin, direction, distance, DefaultRaycastLayers);

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
            => CastAll(origin, 0f, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity).ToArray();

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
            => Fill(CastAll(origin, 0f, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity), results);

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) => Linecast(start, end, DefaultRaycastLayers);

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            Vector2 d = end - start;
            return First(CastAll(start, 0f, d, d.magnitude, layerMask, float.NegativeInfinity, float.PositiveInfinity));
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask)
        {
            Vector2 d = end - start;
            return CastAll(start, 0f, d, d.magnitude, layerMask, float.NegativeInfinity, float.PositiveInfinity).ToArray();
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction)
            => CircleCast(origin, radius, direction, float.PositiveInfinity, DefaultRaycastLayers);

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance)
            => CircleCast(origin, radius, direction, distance, DefaultRaycastLayers);

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
            => First(CastAll(origin, Math.Max(0f, radius), direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity));

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
            => CastAll(origin, Math.Max(0f, radius), direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity).ToArray();

        // --- Overlaps ------------------------------------------------------------------------------

        private static List<Collider2D> OverlapAll(Shape2D query, int layerMask, float minDepth, float maxDepth)
        {
            var list = new List<Collider2D>();
            foreach (var col in Candidates(layerMask, minDepth, maxDepth))
                if (col.WorldShape().Overlaps(query)) list.Add(col);
            return list;
        }

        private static int Fill<T>(List<T> found, T[] results)
        {
            int n = Math.Min(found.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = found[i];
            return n;
        }

        private static Collider2D FirstOf(List<Collider2D> found) => found.Count > 0 ? found[0] : null;

        public static Collider2D OverlapPoint(Vector2 point) => OverlapPoint(point, DefaultRaycastLayers);

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
            => FirstOf(OverlapAll(Shape2D.Circle(point, 0f), layerMask, float.NegativeInfinity, float.PositiveInfinity));

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask)
            => OverlapAll(Shape2D.Circle(point, 0f), layerMask, float.NegativeInfinity, float.PositiveInfinity).ToArray();

        public static Collider2D OverlapCircle(Vector2 point, float radius) => OverlapCircle(point, radius, DefaultRaycastLayers);

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
            => FirstOf(OverlapAll(Shape2D.Circle(point, radius), layerMask, float.NegativeInfinity, float.PositiveInfinity));

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => OverlapCircleAll(point, radius, DefaultRaycastLayers);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
            => OverlapAll(Shape2D.Circle(point, radius), layerMask, float.NegativeInfinity, float.PositiveInfinity).ToArray();

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results)
            => OverlapCircleNonAlloc(point, radius, results, DefaultRaycastLayers);

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
            => Fill(OverlapAll(Shape2D.Circle(point, radius), layerMask, float.NegativeInfinity, float.PositiveInfinity), results);

        private static Shape2D Box(Vector2 point, Vector2 size, float angle)
        {
            Quaternion q = Quaternion.Euler(0f, 0f, angle);
            Vector2 h = size * 0.5f;
            var loop = new Vector2[]
            {
                point + (Vector2)(q * new Vector3(-h.x, -h.y)),
                point + (Vector2)(q * new Vector3(h.x, -h.y)),
                point + (Vector2)(q * new Vector3(h.x, h.y)),
                point + (Vector2)(q * new Vector3(-h.x, h.y)),
            };
            return Shape2D.Polygon(new List<Vector2[]> { loop });
        }

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle) => OverlapBox(point, size, angle, DefaultRaycastLayers);

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
            => FirstOf(OverlapAll(Box(point, size, angle), layerMask, float.NegativeInfinity, float.PositiveInfinity));

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle) => OverlapBoxAll(point, size, angle, DefaultRaycastLayers);

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
            => OverlapAll(Box(point, size, angle), layerMask, float.NegativeInfinity, float.PositiveInfinity).ToArray();
    }
}
