// Stand-in for UnityEngine (Unity engine): the 2D colliders (Collider2D, BoxCollider2D,
// CircleCollider2D) as exact world-space shapes that follow their transform (position, rotation,
// scale through the parents), and Rigidbody2D, which marks a moving body (its scripts move it).
using System;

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

        internal override Shape2D WorldShape()
        {
            Vector2 h = m_Size * 0.5f, o = offset;
            var corners = new[]
            {
                World(o + new Vector2(-h.x, -h.y)),
                World(o + new Vector2(h.x, -h.y)),
                World(o + new Vector2(h.x, h.y)),
                World(o + new Vector2(-h.x, h.y)),
            };
            return Shape2D.Polygon(corners);
        }

        /// <summary>Unity scales a circle by the larger of the two axis scales.</summary>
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

    public sealed class Rigidbody2D : Component
    {
    }
}
