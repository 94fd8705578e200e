// Stand-in for UnityEngine (Unity engine), internal: the geometry behind Physics2D — a world-space core
// (a point, filled polygon loops, or an open chain) grown by a radius, with the exact point, overlap and
// sweep tests the queries need.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class Shape2D
    {
        private Vector2[] m_Point;          // a circle's centre (one point), or null
        private List<Vector2[]> m_Loops;    // filled polygon loops, or null
        private Vector2[] m_Chain;          // an open chain of points, or null

        /// <summary>How far the shape reaches beyond its core (a circle's radius, an edge radius).</summary>
        internal float Radius;

        internal static Shape2D Circle(Vector2 center, float radius)
            => new Shape2D { m_Point = new[] { center }, Radius = radius };

        internal static Shape2D Polygon(List<Vector2[]> loops)
            => new Shape2D { m_Loops = loops };

        internal static Shape2D Chain(Vector2[] points, float radius)
            => new Shape2D { m_Chain = points, Radius = radius };

        private bool Filled => m_Loops != null;

        private IEnumerable<Vector2> Vertices()
        {
            if (m_Point != null) foreach (var p in m_Point) yield return p;
            if (m_Loops != null) foreach (var l in m_Loops) foreach (var p in l) yield return p;
            if (m_Chain != null) foreach (var p in m_Chain) yield return p;
        }

        private IEnumerable<KeyValuePair<Vector2, Vector2>> Segments()
        {
            if (m_Loops != null)
                foreach (var l in m_Loops)
                    for (int i = 0; i < l.Length; i++)
                        yield return new KeyValuePair<Vector2, Vector2>(l[i], l[(i + 1) % l.Length]);
            if (m_Chain != null)
                for (int i = 0; i + 1 < m_Chain.Length; i++)
                    yield return new KeyValuePair<Vector2, Vector2>(m_Chain[i], m_Chain[i + 1]);
        }

        internal Rect Aabb()
        {
            float x0 = float.PositiveInfinity, y0 = float.PositiveInfinity, x1 = float.NegativeInfinity, y1 = float.NegativeInfinity;
            foreach (var p in Vertices())
            {
                x0 = Math.Min(x0, p.x); y0 = Math.Min(y0, p.y);
                x1 = Math.Max(x1, p.x); y1 = Math.Max(y1, p.y);
            }
            if (x0 > x1) return new Rect(0f, 0f, 0f, 0f);
            return Rect.MinMaxRect(x0 - Radius, y0 - Radius, x1 + Radius, y1 + Radius);
        }

        /// <summary>Even-odd test over every loop (holes are loops inside loops).</summary>
        private bool InsideLoops(Vector2 p)
        {
            if (m_Loops == null) return false;
            bool inside = false;
            foreach (var l in m_Loops)
            {
                for (int i = 0, j = l.Length - 1; i < l.Length; j = i++)
                {
                    if ((l[i].y > p.y) != (l[j].y > p.y) &&
                        p.x < (l[j].x - l[i].x) * (p.y - l[i].y) / (l[j].y - l[i].y) + l[i].x)
                        inside = !inside;
                }
            }
            return inside;
        }

        private static Vector2 ClosestOnSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 e = b - a;
            float len2 = e.sqrMagnitude;
            if (len2 <= 0f) return a;
            float t = Mathf.Clamp01(Vector2.Dot(p - a, e) / len2);
            return a + e * t;
        }

        /// <summary>The point of the core nearest to <paramref name="p"/> (p itself inside a filled core).</summary>
        private Vector2 ClosestCore(Vector2 p, out float distance)
        {
            if (InsideLoops(p)) { distance = 0f; return p; }
            Vector2 best = p;
            distance = float.PositiveInfinity;
            if (m_Point != null)
            {
                best = m_Point[0];
                distance = (p - best).magnitude;
            }
            foreach (var s in Segments())
            {
                Vector2 q = ClosestOnSegment(p, s.Key, s.Value);
                float d = (p - q).magnitude;
                if (d < distance) { distance = d; best = q; }
            }
            if (m_Chain != null && m_Chain.Length == 1)
            {
                float d = (p - m_Chain[0]).magnitude;
                if (d < distance) { distance = d; best = m_Chain[0]; }
            }
            return best;
        }

        internal bool Contains(Vector2 p)
        {
            ClosestCore(p, out float d);
            return InsideLoops(p) || d <= Radius;
        }

        internal Vector2 ClosestPoint(Vector2 p)
        {
            Vector2 q = ClosestCore(p, out float d);
            if (d <= Radius) return p;
            return q + (p - q) / d * Radius;
        }

        private static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        private static float SegmentDistance(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            Vector2 r = b - a, s = d - c;
            float den = Cross(r, s);
            if (Math.Abs(den) > 1e-12f)
            {
                float t = Cross(c - a, s) / den, u = Cross(c - a, r) / den;
                if (t >= 0f && t <= 1f && u >= 0f && u <= 1f) return 0f;
            }
            return Math.Min(
                Math.Min((a - ClosestOnSegment(a, c, d)).magnitude, (b - ClosestOnSegment(b, c, d)).magnitude),
                Math.Min((c - ClosestOnSegment(c, a, b)).magnitude, (d - ClosestOnSegment(d, a, b)).magnitude));
        }

        internal bool Overlaps(Shape2D other)
        {
            float reach = Radius + other.Radius;
            if (m_Point != null) { other.ClosestCore(m_Point[0], out float d); return d <= reach; }
            if (other.m_Point != null) { ClosestCore(other.m_Point[0], out float d); return d <= reach; }
            if (Filled) foreach (var v in other.Vertices()) if (InsideLoops(v)) return true;
            if (other.Filled) foreach (var v in Vertices()) if (other.InsideLoops(v)) return true;
            foreach (var s in Segments())
                foreach (var o in other.Segments())
                    if (SegmentDistance(s.Key, s.Value, o.Key, o.Value) <= reach) return true;
            return false;
        }

        private static float RaySegment(Vector2 o, Vector2 dir, Vector2 a, Vector2 b)
        {
            Vector2 e = b - a;
            float den = Cross(dir, e);
            if (Math.Abs(den) < 1e-12f) return float.PositiveInfinity;
            float t = Cross(a - o, e) / den, u = Cross(a - o, dir) / den;
            return t >= 0f && u >= 0f && u <= 1f ? t : float.PositiveInfinity;
        }

        private static float RayCircle(Vector2 o, Vector2 dir, Vector2 c, float r)
        {
            Vector2 m = o - c;
            float b = Vector2.Dot(m, dir), cc = m.sqrMagnitude - r * r;
            if (cc > 0f && b > 0f) return float.PositiveInfinity;
            float disc = b * b - cc;
            if (disc < 0f) return float.PositiveInfinity;
            return Math.Max(0f, -b - (float)Math.Sqrt(disc));
        }

        private static float RayCapsule(Vector2 o, Vector2 dir, Vector2 a, Vector2 b, float r)
        {
            if (r <= 0f) return RaySegment(o, dir, a, b);
            float best = Math.Min(RayCircle(o, dir, a, r), RayCircle(o, dir, b, r));
            Vector2 e = b - a;
            float len = e.magnitude;
            if (len > 1e-9f)
            {
                Vector2 n = new Vector2(-e.y, e.x) / len * r;
                best = Math.Min(best, RaySegment(o, dir, a + n, b + n));
                best = Math.Min(best, RaySegment(o, dir, a - n, b - n));
            }
            return best;
        }

        /// <summary>Sweeps a circle of radius <paramref name="r"/> (0: a ray) from <paramref name="o"/> along
        /// the unit <paramref name="dir"/>; a start inside the shape hits at distance 0.</summary>
        internal bool Cast(Vector2 o, Vector2 dir, float maxDistance, float r, out float distance, out Vector2 point, out Vector2 normal)
        {
            float reach = Radius + r;
            Vector2 q = ClosestCore(o, out float d0);
            if (InsideLoops(o) || d0 <= reach && (reach > 0f || d0 <= 1e-6f))
            {
                // A ray that starts inside reports the reverse of its direction; a circle reports
                // the way out of the overlap.
                distance = 0f;
                normal = r > 0f && d0 > 1e-6f ? (o - q) / d0 : -dir;
                point = r > 0f ? (d0 > 1e-6f ? q + normal * Radius : o) : o;
                return true;
            }
            float t = float.PositiveInfinity;
            if (m_Point != null) t = RayCircle(o, dir, m_Point[0], reach);
            foreach (var s in Segments()) t = Math.Min(t, RayCapsule(o, dir, s.Key, s.Value, reach));
            if (m_Chain != null && m_Chain.Length == 1) t = Math.Min(t, RayCircle(o, dir, m_Chain[0], reach));
            if (float.IsPositiveInfinity(t) || t > maxDistance)
            {
                distance = 0f; point = Vector2.zero; normal = Vector2.zero;
                return false;
            }
            distance = t;
            Vector2 centroid = o + dir * t;
            Vector2 c = ClosestCore(centroid, out float dc);
            if (dc > 1e-5f) normal = (centroid - c) / dc;
            else normal = SegmentNormal(centroid, dir);
            point = reach > 0f ? c + normal * Radius : centroid;
            return true;
        }

        /// <summary>For a ray that lands on the core itself: the normal of the segment it lands on,
        /// turned to face the ray.</summary>
        private Vector2 SegmentNormal(Vector2 at, Vector2 dir)
        {
            float best = float.PositiveInfinity;
            Vector2 n = -dir;
            foreach (var s in Segments())
            {
                float d = (at - ClosestOnSegment(at, s.Key, s.Value)).magnitude;
                if (d >= best) continue;
                Vector2 e = s.Value - s.Key;
                if (e.sqrMagnitude <= 0f) continue;
                best = d;
                n = new Vector2(-e.y, e.x).normalized;
                if (Vector2.Dot(n, dir) > 0f) n = -n;
            }
            return n;
        }
    }
}
