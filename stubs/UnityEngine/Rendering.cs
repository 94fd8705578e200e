// Stand-in for UnityEngine (Unity engine): Renderer and its 2D kinds (SpriteRenderer, SpriteMask,
// LineRenderer, TrailRenderer) and sorting layers. Nothing is drawn; every renderer keeps what is
// set on it so a run can read it back, and a sprite renderer's bounds follow its sprite and transform.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SpriteMaskInteraction
    {
        VisibleOutsideMask = 2
    }

    /// <summary>Only ever copied from one mask to another, so no value is named.</summary>
    public enum SpriteSortPoint
    {
    }

    /// <summary>
    /// Sorting layers by name. Unity reads them from the project settings; here a name gets its id
    /// the first time it is asked for ("Default" is 0), so equal names always give equal ids.
    /// </summary>
    public struct SortingLayer
    {
        static readonly List<string> Names = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            int id = Names.IndexOf(name);
            if (id < 0)
            {
                Names.Add(name);
                id = Names.Count - 1;
            }
            return id;
        }
    }

    /// <summary>Base of everything drawn. Unlike a Behaviour, its enabled flag is its own.</summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        public int sortingLayerID { get; set; }

        /// <summary>The material the renderer draws with, kept as set.</summary>
        public Material material { get; set; }

        /// <summary>World-space box around what the renderer draws.</summary>
        public Bounds bounds
        {
            get { return WorldBounds(); }
        }

        /// <summary>A renderer with no shape of its own is a point at its position.</summary>
        internal virtual Bounds WorldBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        /// <summary>The world box around a local box carried by this renderer's transform.</summary>
        internal Bounds Enclose(Bounds local)
        {
            Vector3 min = local.min, max = local.max;
            var b = new Bounds(transform.TransformPoint(min), Vector3.zero);
            b.Encapsulate(transform.TransformPoint(new Vector3(max.x, min.y, min.z)));
            b.Encapsulate(transform.TransformPoint(new Vector3(min.x, max.y, min.z)));
            b.Encapsulate(transform.TransformPoint(new Vector3(max.x, max.y, min.z)));
            b.Encapsulate(transform.TransformPoint(new Vector3(min.x, min.y, max.z)));
            b.Encapsulate(transform.TransformPoint(new Vector3(max.x, min.y, max.z)));
            b.Encapsulate(transform.TransformPoint(new Vector3(min.x, max.y, max.z)));
            b.Encapsulate(transform.TransformPoint(max));
            return b;
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public bool flipX { get; set; }

        public bool flipY { get; set; }

        public SpriteMaskInteraction maskInteraction { get; set; }

        /// <summary>The sprite's box, mirrored about the pivot when flipped, carried into the world.</summary>
        internal override Bounds WorldBounds()
        {
            if (sprite == null) return base.WorldBounds();
            Bounds local = sprite.bounds;
            Vector3 c = local.center;
            if (flipX) c.x = -c.x;
            if (flipY) c.y = -c.y;
            local.center = c;
            return Enclose(local);
        }
    }

    /// <summary>Masks sprites that opt in through maskInteraction, within a range of sorting layers.</summary>
    public sealed class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }

        public float alphaCutoff { get; set; } = 0.2f;

        public bool isCustomRangeActive { get; set; }

        public int frontSortingLayerID { get; set; }

        public int frontSortingOrder { get; set; }

        public int backSortingLayerID { get; set; }

        public int backSortingOrder { get; set; }

        public SpriteSortPoint spriteSortPoint { get; set; }

        internal override Bounds WorldBounds()
        {
            return sprite == null ? base.WorldBounds() : Enclose(sprite.bounds);
        }
    }

    public sealed class LineRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;

        public Color endColor { get; set; } = Color.white;
    }

    public sealed class TrailRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;

        public Color endColor { get; set; } = Color.white;
    }
}
