// Stand-in for UnityEngine (Unity engine), internal: the geometry behind Physics2D — a world-space
// circle or polygon, with the exact point, overlap and sweep tests the queries need.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Holds either a circle (no corner array) or a polygon whose corners are kept in order, and
    /// answers point, distance, overlap and cast queries from that one form. Polygons use the
    /// even-odd rule for containment, and two polygons overlap when a corner of one lies inside the
    /// other or two edges meet. A cast of radius r widens a circle's radius by r and turns each
    /// polygon edge into a capsule of radius r.
    /// </summary>
    internal sealed class Shape2D
    {
        // A circle: its centre and radius. A polygon: its corners, in order.
        private Vector2 m_Center;
        private float m_Radius;
        private Vector2[] m_Corners;

        internal static Shape2D Circle(Vector2 center, float radius)
            => new Shape2D { m_Center = center, m_Radius = radius };

        internal static Shape2D Polygon(Vector2[] corners)
            => new Shape2D { m_Corners = corners };

        private bool IsCircle => m_Corners == null;

        internal Rect Aabb()
        {
            if (IsCircle) return Rect.MinMaxRect(m_Center.x - m_Radius, m_Center.y - m_Radius, m_Center.x + m_Radius, m_Center.y + m_Radius);
            float x0 = float.PositiveInfinity, y0 = float.PositiveInfinity, x1 = float.NegativeInfinity, y1 = float.NegativeInfinity;
            foreach (var p in m_Corners)
            {
                x0 = Math.Min(x0, p.x); y0 = Math.Min(y0, p.y);
                x1 = Math.Max(x1, p.x); y1 = Math.Max(y1, p.y);
            }
            return Rect.MinMaxRect(x0, y0, x1, y1);
        }

        /// <summary>Even-odd test: whether p lies inside the polygon.</summary>
        private bool InsidePolygon(Vector2 p)
        {
            if (IsCircle) return false;
            var c = m_Corners;
            bool inside = false;
            for (int i = 0, j = c.Length - 1; i < c.Length; j = i++)
            {
                if ((c[i].y > p.y) != (c[j].y > p.y) &&
                    p.x < (c[j].x - c[i].x) * (p.y - c[i].y) / (c[j].y - c[i].y) + c[i].x)
                    inside = !inside;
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

        /// <summary>The polygon's boundary point, or the circle's centre, nearest to p.</summary>
        private Vector2 ClosestCore(Vector2 p, out float distance)
        {
            if (IsCircle)
            {
                distance = (p - m_Center).magnitude;
                return m_Center;
            }
            Vector2 best = p;
            distance = float.PositiveInfinity;
            for (int i = 0; i < m_Corners.Length; i++)
            {
                Vector2 q = ClosestOnSegment(p, m_Corners[i], m_Corners[(i + 1) % m_Corners.Length]);
                float d = (p - q).magnitude;
                if (d < distance) { distance = d; best = q; }
            }
            return best;
        }

        internal bool Contains(Vector2 p)
        {
            if (!IsCircle) return InsidePolygon(p);
            return (p - m_Center).sqrMagnitude <= m_Radius * m_Radius;
        }

        /// <summary>p itself when inside, else the nearest point of the outline.</summary>
        internal Vector2 ClosestPoint(Vector2 p)
        {
            if (Contains(p)) return p;
            Vector2 q = ClosestCore(p, out float d);
            return IsCircle ? q + (p - q) / d * m_Radius : q;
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

        /// <summary>How far p is from the shape (0 inside).</summary>
        private float Distance(Vector2 p)
        {
            if (InsidePolygon(p)) return 0f;
            ClosestCore(p, out float d);
            return IsCircle ? Math.Max(0f, d - m_Radius) : d;
        }

        internal bool Overlaps(Shape2D other)
        {
            if (IsCircle) return other.Distance(m_Center) <= m_Radius;
            if (other.IsCircle) return Distance(other.m_Center) <= other.m_Radius;
            foreach (var v in other.m_Corners) if (InsidePolygon(v)) return true;
            foreach (var v in m_Corners) if (other.InsidePolygon(v)) return true;
            for (int i = 0; i < m_Corners.Length; i++)
                for (int j = 0; j < other.m_Corners.Length; j++)
                    if (SegmentDistance(m_Corners[i], m_Corners[(i + 1) % m_Corners.Length],
                                        other.m_Corners[j], other.m_Corners[(j + 1) % other.m_Corners.Length]) <= 0f)
                        return true;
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

        /// <summary>The first contact of a circle of radius r swept along a segment's side.</summary>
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
        /// the unit <paramref name="dir"/> up to <paramref name="maxDistance"/>. A start inside the shape hits
        /// at distance 0: a ray then reports the reverse of its direction as the normal, a circle the way
        /// out of the overlap.</summary>
        internal bool Cast(Vector2 o, Vector2 dir, float maxDistance, float r, out float distance, out Vector2 point, out Vector2 normal)
        {
            float reach = (IsCircle ? m_Radius : 0f) + r;
            Vector2 q = ClosestCore(o, out float d0);
            if (InsidePolygon(o) || (IsCircle || r > 0f) && d0 <= reach)
            {
                distance = 0f;
                normal = r > 0f && d0 > 1e-6f && !InsidePolygon(o) ? (o - q) / d0 : -dir;
                point = r > 0f && !InsidePolygon(o) && d0 > 1e-6f ? (IsCircle ? q + normal * m_Radius : q) : o;
                return true;
            }
            float t = float.PositiveInfinity;
            if (IsCircle) t = RayCircle(o, dir, m_Center, reach);
            else
                for (int i = 0; i < m_Corners.Length; i++)
                    t = Math.Min(t, RayCapsule(o, dir, m_Corners[i], m_Corners[(i + 1) % m_Corners.Length], reach));
            if (float.IsPositiveInfinity(t) || t > maxDistance)
            {
                distance = 0f; point = Vector2.zero; normal = Vector2.zero;
                return false;
            }
            distance = t;
            Vector2 centroid = o + dir * t;
            Vector2 c = ClosestCore(centroid, out float dc);
            normal = dc > 1e-5f ? (centroid - c) / dc : EdgeNormal(centroid, dir);
            point = IsCircle ? c + normal * m_Radius : (r > 0f ? c : centroid);
            return true;
        }

        /// <summary>For a ray that lands on the outline: the normal of the edge it lands on, turned to
        /// face the ray.</summary>
        private Vector2 EdgeNormal(Vector2 at, Vector2 dir)
        {
            float best = float.PositiveInfinity;
            Vector2 n = -dir;
            for (int i = 0; i < m_Corners.Length; i++)
            {
                Vector2 a = m_Corners[i], b = m_Corners[(i + 1) % m_Corners.Length];
                float d = (at - ClosestOnSegment(at, a, b)).magnitude;
                Vector2 e = b - a;
                if (d >= best || e.sqrMagnitude <= 0f) continue;
                best = d;
                n = new Vector2(-e.y, e.x).normalized;
                if (Vector2.Dot(n, dir) > 0f) n = -n;
            }
            return n;
        }
    }
}
