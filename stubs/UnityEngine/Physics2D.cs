// Stand-in for UnityEngine (Unity engine): Physics2D's queries (ray and circle casts, circle and box
// overlaps) over the enabled colliders of active objects, filtered by layer mask; RaycastHit2D.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Answers 2D physics queries by scanning every live, enabled collider whose object is active
    /// and whose layer bit is set in the mask. Casts test each collider's world shape along the
    /// normalized direction and insert hits nearest first, so Raycast takes the head of that list.
    /// Overlaps keep colliders in scan order, and OverlapCircle returns the first. A default
    /// RaycastHit2D, which has no collider, converts to false.
    /// </summary>
    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public Collider2D collider { get; internal set; }

        /// <summary>The transform of the body the collider belongs to (its Rigidbody2D's, else its own).</summary>
        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                var body = collider.GetComponentInParent<Rigidbody2D>();
                return body != null ? body.transform : collider.transform;
            }
        }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Physics2D
    {
        private static IEnumerable<Collider2D> Candidates(int layerMask)
        {
            foreach (var c in Stubs.Engine.LiveComponents())
            {
                if (!(c is Collider2D col) || !col.enabled) continue;
                var go = col.gameObject;
                if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0) yield return col;
            }
        }

        // --- Casts ---------------------------------------------------------------------------------

        /// <summary>Every collider a circle of <paramref name="radius"/> (0: a ray) meets on its way,
        /// nearest first; one it starts inside is met at distance 0.</summary>
        private static List<RaycastHit2D> CastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            foreach (var col in Candidates(layerMask))
            {
                if (!col.WorldShape().Cast(origin, dir, distance, radius, out float d, out Vector2 point, out Vector2 normal)) continue;
                var hit = new RaycastHit2D { collider = col, point = point, normal = normal, distance = d };
                // Equal distances keep the colliders' creation order.
                int i = hits.Count;
                while (i > 0 && hits[i - 1].distance > d) i--;
                hits.Insert(i, hit);
            }
            return hits;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = CastAll(origin, 0f, direction, distance, layerMask);
            return hits.Count > 0 ? hits[0] : default;
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
            => CastAll(origin, radius, direction, distance, layerMask).ToArray();

        // --- Overlaps ------------------------------------------------------------------------------

        private static List<Collider2D> OverlapAll(Shape2D query, int layerMask)
        {
            var list = new List<Collider2D>();
            foreach (var col in Candidates(layerMask))
                if (col.WorldShape().Overlaps(query)) list.Add(col);
            return list;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            var found = OverlapAll(Shape2D.Circle(point, radius), layerMask);
            return found.Count > 0 ? found[0] : null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
            => OverlapAll(Shape2D.Circle(point, radius), layerMask).ToArray();

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
        {
            var found = OverlapAll(Shape2D.Circle(point, radius), layerMask);
            int n = Math.Min(found.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = found[i];
            return n;
        }

        /// <summary>Colliders meeting a box centred on <paramref name="point"/>, turned by
        /// <paramref name="angle"/> degrees.</summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            Quaternion q = Quaternion.Euler(0f, 0f, angle);
            Vector2 h = size * 0.5f;
            var corners = new Vector2[]
            {
                point + (Vector2)(q * new Vector3(-h.x, -h.y)),
                point + (Vector2)(q * new Vector3(h.x, -h.y)),
                point + (Vector2)(q * new Vector3(h.x, h.y)),
                point + (Vector2)(q * new Vector3(-h.x, h.y)),
            };
            return OverlapAll(Shape2D.Polygon(corners), layerMask).ToArray();
        }
    }
}
