// Stand-in for TMPro (TextMesh Pro): TMP_Text and its UI kind, TextMeshProUGUI. Nothing is drawn; a text
// keeps what is set on it, and measures itself with one plain metric so that its preferred size
// follows its characters and font size: each visible character (rich-text tags are not visible) is
// 0.55 × fontSize wide, each line 1.2 × fontSize high; with word wrapping on, words wrap into lines
// of the given width. Auto-sizing picks the largest size in [fontSizeMin, fontSizeMax] at which the
// text fits its rect by that metric.
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextOverflowModes
    {
        Ellipsis = 1
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        /// <summary>Width of one visible character, in units of the font size.</summary>
        internal const float CharWidth = 0.55f;

        /// <summary>Height of one line, in units of the font size.</summary>
        internal const float LineHeight = 1.2f;

        float m_FontSize = 36f;

        public virtual string text { get; set; } = "";

        /// <summary>With auto-sizing on, the size the text is shown at: the fit within [fontSizeMin, fontSizeMax].</summary>
        public float fontSize
        {
            get { return enableAutoSizing ? AutoSize() : m_FontSize; }
            set { m_FontSize = value; }
        }

        public float fontSizeMin { get; set; } = 18f;

        public float fontSizeMax { get; set; } = 72f;

        public bool enableAutoSizing { get; set; }

        public bool enableWordWrapping { get; set; } = true;

        public TextOverflowModes overflowMode { get; set; }

        /// <summary>Left, top, right, bottom insets of the text inside its rect.</summary>
        public Vector4 margin { get; set; }

        /// <summary>
        /// The size <paramref name="text"/> takes at the current font size inside <paramref name="width"/>
        /// (wrapped there when word wrapping is on); as in TMP, the height does not cut it.
        /// </summary>
        public Vector2 GetPreferredValues(string text, float width, float height)
        {
            return Measure(text, fontSize, width);
        }

        /// <summary>
        /// Width and height of <paramref name="text"/> at <paramref name="size"/>: the widest line and
        /// the line count's height. Lines break at '\n' and, with word wrapping on, wherever the next
        /// word would pass <paramref name="width"/> (a word longer than the width is cut).
        /// </summary>
        Vector2 Measure(string text, float size, float width)
        {
            var lines = Lines(Visible(text), size, enableWordWrapping ? width : float.PositiveInfinity);
            if (lines.Count == 1 && lines[0] == 0) return Vector2.zero;
            int widest = 0;
            foreach (int n in lines) if (n > widest) widest = n;
            return new Vector2(widest * CharWidth * size, lines.Count * LineHeight * size);
        }

        /// <summary>The text with its rich-text tags removed.</summary>
        static string Visible(string s)
        {
            if (string.IsNullOrEmpty(s)) return "";
            var sb = new StringBuilder(s.Length);
            bool inTag = false;
            foreach (char ch in s)
            {
                if (ch == '<') inTag = true;
                else if (ch == '>' && inTag) inTag = false;
                else if (!inTag) sb.Append(ch);
            }
            return sb.ToString();
        }

        /// <summary>The character count of each line the text falls into.</summary>
        static List<int> Lines(string s, float size, float width)
        {
            var lines = new List<int>();
            int fit = float.IsInfinity(width) ? int.MaxValue : Mathf.Max(1, Mathf.FloorToInt(width / (CharWidth * size) + 0.0001f));
            foreach (string paragraph in s.Split('\n'))
            {
                int line = 0;
                foreach (string word in paragraph.Split(' '))
                {
                    int w = word.Length;
                    if (line > 0 && line + 1 + w <= fit)
                    {
                        line += 1 + w;
                        continue;
                    }
                    if (line > 0) lines.Add(line);
                    while (w > fit)
                    {
                        lines.Add(fit);
                        w -= fit;
                    }
                    line = w;
                }
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>The largest size in [fontSizeMin, fontSizeMax] at which the text fits inside its rect less the margins.</summary>
        float AutoSize()
        {
            Rect r = rectTransform.rect;
            Vector4 m = margin;
            float w = r.width - m.x - m.z, h = r.height - m.y - m.w;
            float lo = fontSizeMin, hi = fontSizeMax;
            if (Fits(hi, w, h)) return hi;
            for (int i = 0; i < 24; i++)
            {
                float mid = (lo + hi) * 0.5f;
                if (Fits(mid, w, h)) lo = mid;
                else hi = mid;
            }
            return lo;
        }

        bool Fits(float size, float w, float h)
        {
            Vector2 v = Measure(text, size, w);
            return v.x <= w + 0.001f && v.y <= h + 0.001f;
        }
    }

    /// <summary>A text on a UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
