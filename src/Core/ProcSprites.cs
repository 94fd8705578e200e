using UnityEngine;
using MultiverseCards.Util;

namespace MultiverseCards.Core
{
    /// <summary>
    /// Stand-in shapes drawn in code for effects whose Fx image is absent, so an effect still
    /// shows something of the right shape instead of nothing. Each is drawn once and cached.
    /// </summary>
    internal static class ProcSprites
    {
        private static Sprite wing;
        private static Sprite horn;
        private static Sprite jet;
        private static Sprite pod;
        private static Sprite scorch;
        private static Sprite arrowUp;

        /// <summary>One bat wing reaching right from its root, with a scalloped trailing edge.
        /// The pivot sits at the root, so a negative x scale mirrors it into the left wing and a
        /// rotation flaps it about the shoulder. One unit long.</summary>
        internal static Sprite Wing => Visuals.Draw(ref wing, 128, 96, new Vector2(0f, 0.4f), "MV_ProcWing", (x, y) =>
        {
            const int w = 128, h = 96;
            float u = (x + 0.5f) / w;
            float v = (y + 0.5f) / h;
            // The leading edge climbs from the root (v 0.4) to the tip (v 0.95); the
            // wing is thickest mid-span and pinches to nothing at root and tip, and
            // three scallops are cut out of its lower edge between the fingers.
            float top = 0.4f + 0.55f * u;
            float depth = 0.62f * Mathf.Sin(Mathf.PI * u)
                          * (1f - 0.35f * Mathf.Abs(Mathf.Sin(3f * Mathf.PI * u)));
            float bottom = top - depth;
            // Half a pixel of soft edge on either side keeps the outline smooth.
            float inside = Mathf.Min(top - v, v - bottom) * h;
            // The leading edge is the arm bone, a darker band along the top, over the membrane.
            Color c = top - v < 0.05f ? new Color(0.16f, 0.02f, 0.03f, 1f) : new Color(0.36f, 0.05f, 0.08f, 1f);
            c.a = Mathf.Clamp01(inside + 0.5f);
            return c;
        });

        /// <summary>A horn rising from its base and curving to the right as it tapers to a
        /// point. The pivot sits at the middle of the base, so the horn grows out of the head and
        /// a negative x scale curves it the other way. One unit tall.</summary>
        internal static Sprite Horn => Visuals.Draw(ref horn, 64, 64, new Vector2(0.5f, 0f), "MV_ProcHorn", (x, y) =>
        {
            const int w = 64, h = 64;
            float u = (x + 0.5f) / w;
            float v = (y + 0.5f) / h;
            // The centre line bends right by up to 0.25 at the tip; the half-width
            // narrows from 0.22 at the base to 0 at the top.
            float centre = 0.5f + 0.25f * v * v;
            float halfWidth = 0.22f * (1f - v);
            float inside = (halfWidth - Mathf.Abs(u - centre)) * w;
            // Dark red at the root brightening to bone toward the tip.
            Color c = Color.Lerp(new Color(0.3f, 0.05f, 0.05f, 1f), new Color(0.85f, 0.78f, 0.65f, 1f), v * v);
            c.a = Mathf.Clamp01(inside + 0.5f);
            return c;
        });

        /// <summary>A fighter jet seen from the side, nose to the right, so a rotation by the
        /// flight angle points it along its run. Centre pivot, one unit long.</summary>
        internal static Sprite Jet => Visuals.Draw(ref jet, 128, 64, new Vector2(0.5f, 0.5f), "MV_ProcJet", (x, y) =>
        {
            const int w = 128, h = 64;
            // u runs -1 (tail) to 1 (nose); v is height in the same units as u, so
            // the shapes keep their proportions on the 2:1 texture.
            float u = (x + 0.5f) / w * 2f - 1f;
            float v = ((y + 0.5f) / h - 0.5f);
            // Fuselage: a body of half-height 0.09 that narrows to a point at the nose.
            float bodyHalf = 0.09f * Mathf.Clamp01((1f - u) / 0.35f);
            bool body = u > -0.92f && Mathf.Abs(v + 0.02f) < bodyHalf;
            // Swept wing below the body's middle, and a tail fin rising at the back.
            bool wingPart = u > -0.35f && u < 0.25f && v < -0.02f && v > -0.2f
                            && u > -0.35f + (-0.02f - v) * 1.8f;
            bool fin = u < -0.6f && u > -0.92f && v > 0f && v < 0.4f
                       && u < -0.6f - v * 0.8f;
            bool glass = u > 0.35f && u < 0.62f && v > 0.03f && v < 0.03f + bodyHalf * 0.9f;
            // Canopy over hull over wing and fin; clear elsewhere.
            if (glass) return new Color(0.3f, 0.6f, 0.85f, 1f);
            if (body) return new Color(0.55f, 0.58f, 0.62f, 1f);
            if (wingPart || fin) return new Color(0.38f, 0.4f, 0.44f, 1f);
            return new Color(0f, 0f, 0f, 0f);
        });

        /// <summary>A drop pod: a steel capsule with a rounded cap and a yellow band, standing on
        /// its blunt base. The pivot is the middle of the base, the point that lands. One unit
        /// wide, one and a half tall.</summary>
        internal static Sprite Pod => Visuals.Draw(ref pod, 64, 96, new Vector2(0.5f, 0f), "MV_ProcPod", (x, y) =>
        {
            const int w = 64, h = 96;
            float u = (x + 0.5f) / w - 0.5f;
            float v = (y + 0.5f) / h;
            // A body of half-width 0.38 whose top third is rounded into a cap: above
            // v 0.7 the half-width follows a half-ellipse that closes at v 1.
            float halfWidth = 0.38f;
            if (v > 0.7f)
            {
                float k = (v - 0.7f) / 0.3f;
                halfWidth *= Mathf.Sqrt(Mathf.Max(0f, 1f - k * k));
            }
            // A short skirt at the bottom, slightly wider and dark: the landing feet; a
            // yellow band round the steel body.
            if (v < 0.08f) halfWidth = 0.45f;
            float inside = (halfWidth - Mathf.Abs(u)) * w;
            Color c = v < 0.08f ? new Color(0.18f, 0.19f, 0.21f, 1f)
                : (v > 0.42f && v < 0.5f ? new Color(0.95f, 0.75f, 0.2f, 1f) : new Color(0.36f, 0.38f, 0.42f, 1f));
            c.a = Mathf.Clamp01(inside + 0.5f);
            return c;
        });

        /// <summary>A burn mark: an uneven blot of soot, darkest in the middle and ragged at the
        /// rim. Coloured in the texture, so it is drawn with a white tint. Centre pivot, one unit
        /// across.</summary>
        internal static Sprite Scorch => Visuals.Draw(ref scorch, 64, 64, new Vector2(0.5f, 0.5f), "MV_ProcScorch", (x, y) =>
        {
            float half = 32f;
            float dx = (x + 0.5f - half) / half;
            float dy = (y + 0.5f - half) / half;
            float d = Mathf.Sqrt(dx * dx + dy * dy);
            float angle = Mathf.Atan2(dy, dx);
            // Two ripples of different counts around the rim give an uneven outline
            // that does not repeat evenly.
            float rim = 0.72f + 0.12f * Mathf.Sin(5f * angle) + 0.07f * Mathf.Sin(11f * angle + 1f);
            float a = Mathf.Clamp01((rim - d) / 0.3f) * 0.85f;
            return new Color(0.08f, 0.06f, 0.05f, a);
        });

        /// <summary>A white arrow pointing up, tinted by the caller and turned for the other
        /// directions. Centre pivot, one unit square.</summary>
        internal static Sprite ArrowUp => Visuals.Draw(ref arrowUp, 64, 64, new Vector2(0.5f, 0.5f), "MV_ProcArrowUp", (x, y) =>
        {
            const int size = 64;
            float u = Mathf.Abs((x + 0.5f) / size - 0.5f);
            float v = (y + 0.5f) / size;
            // The head is a triangle over the top half, as wide as the texture at its
            // base (v 0.5) and closing to a point at v 0.95; the shaft below it is a
            // bar of half-width 0.14 down to v 0.05.
            float headHalf = v >= 0.5f ? 0.45f * (0.95f - v) / 0.45f : -1f;
            float shaftHalf = v >= 0.05f && v < 0.5f ? 0.14f : -1f;
            float inside = (Mathf.Max(headHalf, shaftHalf) - u) * size;
            return new Color(1f, 1f, 1f, Mathf.Clamp01(inside + 0.5f));
        });
    }
}
