// Stand-in for UnityEngine (Unity engine): Sprite, a rectangle of a texture with a pivot and a
// pixels-per-unit scale, whose bounds follow from those as in Unity.
namespace UnityEngine
{
    public enum SpriteMeshType
    {
        FullRect = 0
    }

    public sealed class Sprite : Object
    {
        Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        /// <summary>The sprite's rectangle on its texture, in pixels.</summary>
        public Rect rect { get; private set; }

        /// <summary>The pivot in pixels from the rect's bottom-left corner (Unity's convention).</summary>
        public Vector2 pivot { get; private set; }

        public float pixelsPerUnit { get; private set; }

        /// <summary>
        /// Local bounds in world units: the rect's size over pixels per unit, centred relative to
        /// the pivot, and flat.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                var center = new Vector3((rect.width * 0.5f - pivot.x) / pixelsPerUnit,
                                         (rect.height * 0.5f - pivot.y) / pixelsPerUnit, 0f);
                var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }

        /// <param name="pivot">Normalised: (0, 0) is the rect's bottom-left, (1, 1) its top-right.</param>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f,
                                    uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.FullRect)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
                name = ""
            };
        }
    }
}
