// Stand-in for UnityEngine.UI (Unity UI): Graphic, MaskableGraphic, Image and RawImage. Nothing is
// drawn; each keeps what is set on it (colour, sprite, texture...) so a run can read it back.
using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>Base of every UI drawing; it lives on a RectTransform.</summary>
    public abstract class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        public virtual bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>Unity requires a RectTransform under every UI component; adding one turns the Transform into it.</summary>
        void Awake()
        {
            if (!(transform is RectTransform)) gameObject.AddComponent<RectTransform>();
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        public Sprite sprite { get; set; }

        public Type type { get; set; }

        public bool preserveAspect { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
