// Stand-in for UnityEngine (Unity engine): RectTransform — a Transform with a rectangle laid out
// against its parent's rectangle by anchors, pivot and size, with Unity's formulas (rect and anchored
// position); RectOffset, the padding of layout groups.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        RectTransform()
        {
        }

        /// <summary>The parent's rectangle in its local space; a parent that is no RectTransform is an empty one at its origin.</summary>
        Rect ParentRect
        {
            get
            {
                var p = parent as RectTransform;
                return p != null ? p.rect : new Rect(0f, 0f, 0f, 0f);
            }
        }

        /// <summary>Where the pivot sits, in the parent's space, when anchoredPosition is zero.</summary>
        Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                return new Vector2(pr.xMin + pr.width * (m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x),
                                   pr.yMin + pr.height * (m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y));
            }
        }

        /// <summary>The rectangle in this transform's own space: the pivot is at the origin.</summary>
        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                float w = pr.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x;
                float h = pr.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y;
                return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
            }
        }

        /// <summary>The pivot's offset from the anchor reference point; it is the local position seen from the anchors.</summary>
        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorReference; }
            set
            {
                Vector2 r = AnchorReference;
                localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z);
            }
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { Relayout(() => m_AnchorMin = value); }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { Relayout(() => m_AnchorMax = value); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { Relayout(() => m_SizeDelta = value); }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { Relayout(() => m_Pivot = value); }
        }

        /// <summary>
        /// Changes a layout value the way Unity does: this rect and every rect below it keep their
        /// anchored positions, so their local positions follow the new rectangles.
        /// </summary>
        void Relayout(System.Action change)
        {
            var kept = new List<KeyValuePair<RectTransform, Vector2>>();
            Collect(this, kept);
            change();
            foreach (var kv in kept) kv.Key.anchoredPosition = kv.Value;
        }

        static void Collect(RectTransform rt, List<KeyValuePair<RectTransform, Vector2>> into)
        {
            into.Add(new KeyValuePair<RectTransform, Vector2>(rt, rt.anchoredPosition));
            for (int i = 0; i < rt.childCount; i++)
            {
                var child = rt.GetChild(i) as RectTransform;
                if (child != null) Collect(child, into);
            }
        }
    }

    /// <summary>A layout group's padding; only the sides across are asked for.</summary>
    public class RectOffset
    {
        public int left { get; set; }

        public int right { get; set; }

        public int horizontal
        {
            get { return left + right; }
        }
    }
}
