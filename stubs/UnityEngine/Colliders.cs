// Stand-in for UnityEngine (Unity engine): the 2D colliders (Collider2D, BoxCollider2D,
// CircleCollider2D, PolygonCollider2D, EdgeCollider2D) as exact world-space shapes that follow their
// transform (position, rotation, scale through the parents), and Rigidbody2D.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        private Vector2 m_Offset;

        public bool isTrigger { get; set; }

        public Vector2 offset
        {
            get => m_Offset;
            set => m_Offset = value;
        }

        /// <summary>The nearest Rigidbody2D on this object or a parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>The world-space axis-aligned box around the shape.</summary>
        public Bounds bounds
        {
            get
            {
                if (!isActiveAndEnabled) return new Bounds(Vector3.zero, Vector3.zero);
                Rect r = WorldShape().Aabb();
                float z = transform.position.z;
                return new Bounds(new Vector3(r.center.x, r.center.y, z), new Vector3(r.width, r.height, 0f));
            }
        }

        public bool OverlapPoint(Vector2 point) => WorldShape().Contains(point);

        public Vector2 ClosestPoint(Vector2 position) => WorldShape().ClosestPoint(position);

        /// <summary>The collider's shape in world coordinates, as it stands now.</summary>
        internal abstract Shape2D WorldShape();

        internal Vector2 World(Vector2 local) => transform.TransformPoint(local);
    }

    public class BoxCollider2D : Collider2D
    {
        private Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get => m_Size;
            set => m_Size = value;
        }

        public float edgeRadius { get; set; }

        internal override Shape2D WorldShape()
        {
            Vector2 h = m_Size * 0.5f, o = offset;
            var loop = new[]
            {
                World(o + new Vector2(-h.x, -h.y)),
                World(o + new Vector2(h.x, -h.y)),
                World(o + new Vector2(h.x, h.y)),
                World(o + new Vector2(-h.x, h.y)),
            };
            var s = Shape2D.Polygon(new List<Vector2[]> { loop });
            s.Radius = edgeRadius * MaxScale(transform);
            return s;
        }

        internal static float MaxScale(Transform t)
        {
            Vector3 s = t.lossyScale;
            return Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        private float m_Radius = 0.5f;

        public float radius
        {
            get => m_Radius;
            set => m_Radius = value;
        }

        internal override Shape2D WorldShape()
            => Shape2D.Circle(World(offset), m_Radius * BoxCollider2D.MaxScale(transform));
    }

    public class PolygonCollider2D : Collider2D
    {
        private readonly List<Vector2[]> m_Paths = new List<Vector2[]>
        {
            new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) }
        };

        public int pathCount
        {
            get => m_Paths.Count;
            set
            {
                while (m_Paths.Count < value) m_Paths.Add(new Vector2[0]);
                while (m_Paths.Count > value) m_Paths.RemoveAt(m_Paths.Count - 1);
            }
        }

        /// <summary>The first path's points (local, before the offset).</summary>
        public Vector2[] points
        {
            get => m_Paths.Count > 0 ? (Vector2[])m_Paths[0].Clone() : new Vector2[0];
            set
            {
                m_Paths.Clear();
                m_Paths.Add(value != null ? (Vector2[])value.Clone() : new Vector2[0]);
            }
        }

        public Vector2[] GetPath(int index) => (Vector2[])m_Paths[index].Clone();

        public void SetPath(int index, Vector2[] points)
        {
            if (index >= m_Paths.Count) pathCount = index + 1;
            m_Paths[index] = points != null ? (Vector2[])points.Clone() : new Vector2[0];
        }

        public void SetPath(int index, List<Vector2> points) => SetPath(index, points?.ToArray());

        public int GetTotalPointCount()
        {
            int n = 0;
            foreach (var p in m_Paths) n += p.Length;
            return n;
        }

        internal override Shape2D WorldShape()
        {
            var loops = new List<Vector2[]>();
            foreach (var path in m_Paths)
            {
                if (path.Length < 3) continue;
                var w = new Vector2[path.Length];
                for (int i = 0; i < path.Length; i++) w[i] = World(path[i] + offset);
                loops.Add(w);
            }
            return Shape2D.Polygon(loops);
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        private Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        public float edgeRadius { get; set; }

        public Vector2[] points
        {
            get => (Vector2[])m_Points.Clone();
            set => m_Points = value != null ? (Vector2[])value.Clone() : new Vector2[0];
        }

        public int pointCount => m_Points.Length;

        public int edgeCount => Math.Max(0, m_Points.Length - 1);

        public bool SetPoints(List<Vector2> points)
        {
            m_Points = points != null ? points.ToArray() : new Vector2[0];
            return true;
        }

        internal override Shape2D WorldShape()
        {
            var w = new Vector2[m_Points.Length];
            for (int i = 0; i < w.Length; i++) w[i] = World(m_Points[i] + offset);
            return Shape2D.Chain(w, edgeRadius * BoxCollider2D.MaxScale(transform));
        }
    }

    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public sealed class Rigidbody2D : Component
    {
        private RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        private float m_Mass = 1f;

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool simulated { get; set; } = true;
        public bool freezeRotation { get; set; }

        public RigidbodyType2D bodyType
        {
            get => m_BodyType;
            set => m_BodyType = value;
        }

        public bool isKinematic
        {
            get => m_BodyType == RigidbodyType2D.Kinematic;
            set => m_BodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public float mass
        {
            get => m_Mass;
            set => m_Mass = value > 0f ? value : 0.0001f;
        }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>The body's angle about z, in degrees.</summary>
        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0f, 0f, value);
        }

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic) return;
            velocity += mode == ForceMode2D.Impulse ? force / m_Mass : force / m_Mass * Time.fixedDeltaTime;
        }

        public void MovePosition(Vector2 position) => this.position = position;

        public void MoveRotation(float angle) => rotation = angle;
    }
}
