// Stand-in for UnityEngine.UI (Unity UI): Graphic, MaskableGraphic and Image. Nothing is drawn; each
// keeps what is set on it (colour, sprite) so a run can read it back.
using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>Base of every UI drawing; it lives on a RectTransform.</summary>
    public abstract class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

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
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }
}
